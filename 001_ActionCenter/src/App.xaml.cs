/*
 * Scans the command-line arguments for "--aws", ignoring case, and sets the static MainWindow.Aws
 * flag if it is found. It then creates and shows the main window.
 */
using System;
using System.Windows;

namespace ActionCenter
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        private void Application_Startup(object sender, StartupEventArgs e)
        {
            bool? aws = null;
            foreach (string at in e.Args)
                if (at.Equals("--aws",
                    StringComparison.InvariantCultureIgnoreCase))
                    aws = true;

            if (aws != null && (bool)aws)
                ActionCenter.MainWindow.Aws = true;

            // The window is created only after Aws is set, because the MainWindow constructor
            // reads that flag.
            MainWindow mw = new MainWindow();
            mw.Show();
        }
    }
}
