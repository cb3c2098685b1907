using System.Windows.Controls;

namespace ActionCenter
{
   /// <summary>
   /// Interaction logic for WelcomePage.xaml: the first page shown.
   /// </summary>
   public partial class WelcomePage : Page
   {
      public WelcomePage()
      {
         InitializeComponent();
      }
   }
}
