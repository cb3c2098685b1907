/*
 * Displays the online activation code, remaining page credits and translated status for an online
 * activation, and handles deactivation. After the user confirms, the reply from OnlineDeactivate
 * decides the outcome: text beginning with "Deactivated" is a success and raises the static
 * OnlineDeactivated event, while anything else is shown as an error and the page stays.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace ActionCenter
{
   /// <summary>
   /// Interaction logic for OnlineActivatedPage.xaml
   /// </summary>
   public partial class OnlineActivatedPage : Page
   {
      Activation activation;

      public static EventHandler OnlineDeactivated;

      public OnlineActivatedPage(Activation a_activation)
      {
         this.activation = a_activation;
         InitializeComponent();

         this.Update();
      }

     

      public void Update()
      {
         string onlineActivationCode = activation.OnlineActivationCode;
         string onlinePageCounts = activation.OnlinePageCounts;
         string status = Activation.Translate(activation.Status);
         

         textBoxOnlineActivationCode.Text = string.Format("Online Activation Code: {0}\n", onlineActivationCode);
         // The credit count is shown as the raw string Activation supplies, with no formatting.
         textBlockCurrentCredits.Text = onlinePageCounts; 
         textBlockStatus.Text = status ;

      }

      private void buttonDeactivate_Click(object sender, RoutedEventArgs e)
      {
         // No default result is passed, so Yes is the focused button, unlike the manual page,
         // which defaults to No.
         MessageBoxResult rs = MessageBox.Show("Are you sure you want to deactivate this product?\n\nIf you answer Yes, you will have to re-enter your Online Activation Code",
            "Deactivate Confirmation",
            MessageBoxButton.YesNo,
            MessageBoxImage.Information);
         if (rs != MessageBoxResult.Yes)
            return;

         string msg = activation.OnlineDeactivate();
         // The success reply itself is shown to the user, unlike activation, where a fixed message
         // replaces it.
         if (msg.StartsWith("Deactivated"))
         {
            MessageBox.Show(msg, "Deactivated", MessageBoxButton.OK, MessageBoxImage.Information);
            OnlineDeactivated(this, null);
         }
         else
         {
            MessageBox.Show(msg, "Deactivation Error", MessageBoxButton.OK, MessageBoxImage.Error);
         }

      }

     
   }
}
