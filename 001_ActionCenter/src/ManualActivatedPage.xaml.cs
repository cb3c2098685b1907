/*
 * Shows the machine ID, license key and translated status of a manually activated installation and
 * lets the user copy those details. On confirmed deactivation it calls Activation.Deactivate and
 * then raises the static Deactivated event so the host can switch pages. Update can be called
 * again to refresh the display from the same Activation object.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ActionCenter
{
   /// <summary>
   /// Interaction logic for ManualActivatedPage.xaml
   /// </summary>
   public partial class ManualActivatedPage : Page
   {
      Activation activation;

      /// <summary>
      /// Static, so one handler serves every instance; it is raised after Deactivate returns.
      /// </summary>
      public static EventHandler Deactivated;

      public ManualActivatedPage(Activation a_activation)
      {
         this.activation = a_activation;
         InitializeComponent();

         this.Update();
      }

      public void Update()
      {
         string id = activation.MachineID;
         string key = activation.LicenseKey;
         string status = Activation.Translate(activation.Status);
         

         textBoxInfo.Text = string.Format("Machine ID: {0}\r\nLicense Key: {1}\r\n", id, key);
         textBlockStatus.Text =  status;
         
      }

      private void buttonDeactivate_Click(object sender, RoutedEventArgs e)
      {
         // The default result is No, so pressing Enter keeps the activation.
         MessageBoxResult rs = MessageBox.Show("Are you sure you want to deactivate this product?\n\nIf you answer Yes, you will have to re-enter your License Key", "Deactivate Confirmation", MessageBoxButton.YesNo, MessageBoxImage.Warning,
             MessageBoxResult.No);
         if (rs != MessageBoxResult.Yes)
            return;

         activation.Deactivate();
         Deactivated(this, null);

         
      }

      private void buttonCopy_Click(object sender, RoutedEventArgs e)
      {
         // Copies both lines of the info box, machine ID and key together.
         Clipboard.SetText(textBoxInfo.Text);
      }

     
   }
}
