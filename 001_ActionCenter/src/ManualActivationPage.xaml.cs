/*
 * Lets the user activate with a license key typed into the page, showing the machine ID with a
 * fixed prefix for copying or emailing. The key goes to Activation.Activate, and a reply that
 * begins with "Thank" counts as success, after which the static Activated event lets the host move
 * on. Any other reply is shown as an error.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Diagnostics;

namespace ActionCenter
{
   /// <summary>
   /// Interaction logic for ManualActivationPage.xaml
   /// </summary>
   public partial class ManualActivationPage : Page
   {
      Activation activation;

      public static EventHandler Activated;

      public ManualActivationPage(string daysLeftText, Activation a_activation)
      {
         this.activation = a_activation;
         InitializeComponent();

         this.Update();

         // The caller's days-left text is rendered through the main window's shared helper.
         MainWindow.DisplayDaysLeft(textBlockDaysLeft, daysLeftText);
         
      }

      string LicenseKey
      {
         get { return textBoxLicenseKey.Text; }
      }

      public void Update()
      {
         string id = activation.MachineID;
         // The prefix is part of the box text, so the clipboard receives the prefixed ID.
         textBoxMachineID.Text =  "ECONV5-" + id;
      }

      private void email_Click(object sender, System.Windows.Input.MouseButtonEventArgs e)
      {
         try
         {
            // Only the left button opens the mail client; launch failures are ignored.
            if (e.ChangedButton == System.Windows.Input.MouseButton.Left)
            {
               Process.Start("mailto:info@vendor.example");
            }
         }
         catch
         {
         }
      }

      private void buttonCopy_Click(object sender, RoutedEventArgs e)
      {
         Clipboard.SetText(textBoxMachineID.Text);
      }

      private void buttonActivcate_Click(object sender, RoutedEventArgs e)
      {
         string msg = activation.Activate(this.LicenseKey);
         // An empty reply is replaced with a prompt, so it is reported as an error.
         if (msg.Length == 0)
            msg = "Please enter your license key";

         if (msg.StartsWith("Thank"))
         {
            // The reply text is replaced by a fixed thank-you message before it is shown.
            msg = "Thanks for activating easyConverter SDK";
            MessageBox.Show(msg, "Activated", MessageBoxButton.OK, MessageBoxImage.Information);
            Activated(this, null);
         }
         else
         {
            MessageBox.Show(msg, "Activation Error", MessageBoxButton.OK, MessageBoxImage.Error);
         }
      }
   }
}
