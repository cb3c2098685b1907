using System;
using System.IO;
using System.Windows;

namespace PDF2WordExplorer
{
    /// <summary>
    /// Interaction logic for WindowSaveProject.xaml: asks for the folder of the sample project.
    /// </summary>
    public partial class WindowSaveProject : Window
    {
        public WindowSaveProject()
        {
            InitializeComponent();
            textBoxPath.Text = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Desktop), "TestPDF2Word");
        }

        public string SelectedPath => textBoxPath.Text;

        public bool OpenAfterSave => checkBoxOpen.IsChecked == true;

        private void buttonSave_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = SelectedPath.Trim().Length > 0;
        }
    }
}
