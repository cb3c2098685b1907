using System.Windows;

namespace PDF2WordExplorer
{
    /// <summary>
    /// Interaction logic for App.xaml: starts with the main window.
    /// </summary>
    public partial class App : Application
    {
    }
}
