/*
 * Takes an online activation code from a text box and passes it to Activation.OnlineActivate. A
 * reply beginning with "Thank" is treated as success: a fixed thank-you message is shown and the
 * static OnlineActivated event fires. An empty reply becomes a prompt to enter the code and, like
 * any other reply, is shown as an error.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace ActionCenter
{
   /// <summary>
   /// Interaction logic for OnlineActivationPage.xaml
   /// </summary>
   public partial class OnlineActivationPage : Page
   {
      Activation activation;

      public static EventHandler OnlineActivated;

      public OnlineActivationPage(Activation a_activation)
      {
         this.activation = a_activation;
         InitializeComponent();

         this.Update();
      }

      /// <summary>
      /// Read straight from the text box, untrimmed, each time it is used.
      /// </summary>
      string OnlineActivationCode
      {
         get { return textBoxOnlineActivationCode.Text; }
      }

      public void Update()
      {
         string id = activation.MachineID;
         string key = activation.LicenseKey;
         string status = activation.Status;
      }

      private void buttonActivate_Click(object sender, RoutedEventArgs e)
      {
         string msg = activation.OnlineActivate(this.OnlineActivationCode);
         if (msg.Length == 0)
            msg = "Please enter your Online Activation Code";

         if (msg.StartsWith("Thank"))
         {
            msg = "Thanks for activating easyConverter SDK";
            MessageBox.Show(msg, "Activated", MessageBoxButton.OK, MessageBoxImage.Information);
            OnlineActivated(this, null);
         }
         else
         {
            MessageBox.Show(msg, "Activation Error", MessageBoxButton.OK, MessageBoxImage.Error);
         }
      }
   }
}
