using System;
using System.Windows;
using System.Windows.Input;
using Microsoft.Win32;
using System.Threading; // For Thread
using BCL.easyConverter.Word; // For exceptions

namespace PDF2WordExplorer
{
    /// <summary>
    /// This is the conversion window, it displays the input and output filenames,
    /// lets you browse for new files, and executes the conversion.
    /// </summary>
    public partial class WindowRun : System.Windows.Window
    {
        #region Internals
        /// <summary>
        /// Close normally only hides this window. Quit sets this flag so that Window_Closing lets
        /// the window really close.
        /// </summary>
        private bool quitting = false;
        private PDF2WordSettings settings = null;
        private OpenFileDialog openFileDialog1;
        private SaveFileDialog saveFileDialog1;
        #endregion

        public WindowRun()
        {
            InitializeComponent();
            openFileDialog1 = new OpenFileDialog();
            saveFileDialog1 = new SaveFileDialog();
            openFileDialog1.DefaultExt = "pdf";
            openFileDialog1.Filter = "PDF files|*.pdf";
        }

        /// <summary>
        /// Closes the window.
        /// </summary>
        public void Quit()
        {
            quitting = true;
            Close();
        }

        /// <summary>
        /// Assigns the PDF2WordSettings object.
        /// </summary>
        /// <param name="a_settings"></param>
        public void SetPDF2WordSettings(PDF2WordSettings a_settings)
        {
            this.settings = a_settings;
        }

        /// <summary>
        /// Sets the default extension and output file filter.
        /// </summary>
        /// <param name="defaultExt"></param>
        /// <param name="filter"></param>
        public void SetOutputFileType(string defaultExt, string filter)
        {
            // This affects only the save dialog. The open dialog stays fixed to PDF files.
            saveFileDialog1.DefaultExt = defaultExt;
            saveFileDialog1.Filter = filter;
        }

        /// <summary>
        /// Disables controls and sets cursor to hour glass.
        /// </summary>
        private void BeginWait()
        {
            Mouse.OverrideCursor = Cursors.Wait;
            // Every control is disabled, including Convert and Close, so no second conversion can
            // start while the thread runs. EndWait must re-enable exactly the same set.
            textBoxInput.IsEnabled = textBoxOutput.IsEnabled = checkBoxOpen.IsEnabled = buttonInput.IsEnabled = buttonOutput.IsEnabled = buttonRun.IsEnabled = buttonClose.IsEnabled = false;
        }

        /// <summary>
        /// Enables controls and sets cursor to default.
        /// </summary>
        private void EndWait()
        {
            textBoxInput.IsEnabled = textBoxOutput.IsEnabled = checkBoxOpen.IsEnabled = buttonInput.IsEnabled = buttonOutput.IsEnabled = buttonRun.IsEnabled = buttonClose.IsEnabled = true;
            Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// This is called when the user hits the Convert button.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonRun_Click(object sender, RoutedEventArgs e)
        {
            string inputFilename = textBoxInput.Text;
            string outputFilename = textBoxOutput.Text;
            if(!System.IO.File.Exists(inputFilename))
            {
                MessageBox.Show("Input file does not exist!");
                return;
            }
            if(System.IO.File.Exists(outputFilename))
            {
                if(MessageBox.Show("Output file is going to be overwritten. Are you sure you want to proceed?", "Overwrite Warning", MessageBoxButton.YesNo) != MessageBoxResult.Yes)
                    return;
            }
            // The worker keeps a reference to this settings object and reads its fields on the
            // background thread. SetPDF2WordSettings must therefore be called before Convert.
            BackgroundWorker backgroundWorker1 = new BackgroundWorker(this, inputFilename, outputFilename, this.settings);
            Thread thread1 = new Thread(new ThreadStart(backgroundWorker1.Run));
            BeginWait();
            try
            {
                thread1.Start();
            }
            catch
            {
                // If the thread never starts, FinishedHandler will never run, so the controls are
                // restored here instead.
                EndWait();
            }
        }

        /// <summary>
        /// This is the callback function for the background thread, called when the conversion is finished.
        /// </summary>
        /// <param name="failed"></param>
        /// <param name="errorCode"></param>
        /// <param name="errorMessage"></param>
        internal void FinishedHandler(bool failed, hrError errorCode, string errorMessage)
        {
            // This runs on the UI thread through the dispatcher. Controls are re-enabled first, so
            // they are usable again before any message box below blocks.
            EndWait();
            if(!failed)
            {
                // The text box could not be edited during conversion, so it still holds the path
                // that was converted. Process.Start opens the file with its associated
                // application.
                string filename = textBoxOutput.Text;
                if(checkBoxOpen.IsChecked.GetValueOrDefault() == true)
                    System.Diagnostics.Process.Start(filename);
            }
            else
            {
                // An expired licence gets the extension prompt instead of the library's error
                // message.
                if(errorCode == hrError.eWordLicenseExpired) //If trial license expires ask if they would like to request an extension.
                {
                    if(MessageBox.Show
                        (
                        "Your license has expired.\n\nWould you like to request a trial extension? Clicking Yes will launch your web browser.",
                        "License Expired",
                        MessageBoxButton.YesNo,
                        MessageBoxImage.Exclamation
                        ) == MessageBoxResult.Yes)
                        System.Diagnostics.Process.Start("http://www.vendor.example/support/submit_support_request.htm");
                }
                else
                    MessageBox.Show(errorMessage, "Conversion Error", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Displays the input file browse dialog.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonInput_Click(object sender, RoutedEventArgs e)
        {
            // The dialog is seeded with the current path so it opens on the file already chosen.
            openFileDialog1.FileName = textBoxInput.Text;
            if(openFileDialog1.ShowDialog().GetValueOrDefault() == true)
                textBoxInput.Text = openFileDialog1.FileName;
        }

        /// <summary>
        /// Displays the output file browse dialog.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonOutput_Click(object sender, RoutedEventArgs e)
        {
            saveFileDialog1.FileName = textBoxOutput.Text;
            if(saveFileDialog1.ShowDialog().GetValueOrDefault() == true)
                textBoxOutput.Text = saveFileDialog1.FileName;
        }

        /// <summary>
        /// This is called when the window is closing so we can do some bookkeeping.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Unless Quit was called, closing only hides the window and cancels. The same
            // instance, with its settings and dialogs, can then be shown again.
            if(!quitting)
            {
                this.Hide();
                e.Cancel = true;
            }
        }
    }
}
