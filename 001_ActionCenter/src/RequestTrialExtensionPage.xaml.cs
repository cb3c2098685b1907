/*
 * Lets a trial user extend the trial by entering a key received after sending the machine ID. It
 * reuses the manual activation flow: the key goes to Activation.Activate, and a reply starting
 * with "Thank" is shown unchanged under a trial-extended title and raises the static Activated
 * event. Any other reply, including the prompt substituted for an empty one, is shown as an error.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Diagnostics;

namespace ActionCenter
{
   /// <summary>
   /// Interaction logic for RequestTrialExtensionPage.xaml
   /// </summary>
   public partial class RequestTrialExtensionPage : Page
   {
      Activation activation;

      /// <summary>
      /// Separate from ManualActivationPage.Activated despite the same name, since each static
      /// field belongs to its own class.
      /// </summary>
      public static EventHandler Activated;

      public RequestTrialExtensionPage(Activation a_activation)
      {
         this.activation = a_activation;
         InitializeComponent();

         this.Update();
      }

      string LicenseKey
      {
         get { return textBoxLicenseKey.Text; }
      }

      public void Update()
      {
         string id = activation.MachineID;
         // Same prefix as the manual activation page, so the copied ID has the same form.
         textBoxMachineID.Text = "ECONV5-" + id;
      }

      private void email_Click(object sender, System.Windows.Input.MouseButtonEventArgs e)
      {
         try
         {
            if (e.ChangedButton == System.Windows.Input.MouseButton.Left)
            {
               // Left-click only; failures to start a mail client are ignored.
               Process.Start("mailto:info2@vendor.example");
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
         if (msg.Length == 0)
            msg = "Please enter your license key";

         if (msg.StartsWith("Thank"))
         {
            MessageBox.Show(msg, "Trial Extended", MessageBoxButton.OK, MessageBoxImage.Information);
            Activated(this, null);
         }
         else
         {
            MessageBox.Show(msg, "Trial Extension Error", MessageBoxButton.OK, MessageBoxImage.Error);
         }
      }
   }
}
