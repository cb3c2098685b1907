/*
 * Offers trial extension, online activation or manual activation and sends the user on to the page
 * they chose. The three target pages and the shared Activation object come in through the
 * constructor. When the page loads, it asks the tool whether the internet is reachable and whether
 * this machine has activated online before.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using SystemAlias = System; 

namespace ActionCenter
{
  /// <summary>
  /// Interaction logic for ActivationOptionsPage.xaml
  /// </summary>
  public partial class ActivationOptionsPage: Page
  {
    private Activation activation;
    private OnlineActivationPage onlineActivationPage;
    private ManualActivationPage manualActivationPage;
    private RequestTrialExtensionPage requestTrialExtensionPage;

    public ActivationOptionsPage(string daysLeftText, Activation a_activation, OnlineActivationPage a_onlineActivationPage, ManualActivationPage a_manualActivationPage, RequestTrialExtensionPage a_requestTrialExtensionPage)
    {
      this.activation = a_activation;
      this.onlineActivationPage = a_onlineActivationPage;
      this.manualActivationPage = a_manualActivationPage;
      this.requestTrialExtensionPage = a_requestTrialExtensionPage;

      InitializeComponent();
      
      MainWindow.DisplayDaysLeft(textBlockDaysLeft, daysLeftText);
    }

    private void buttonNext_Click(object sender, RoutedEventArgs e)
    {
      if (radioButtonExtension.IsChecked == true) {
      	NavigationService.Navigate(requestTrialExtensionPage);
      }
      else {
        // The Online or Manual choice was stored on the shared Activation by RadioButton_Checked.
        if (activation.activationOption == ActivationOption.Online)
          NavigationService.Navigate(onlineActivationPage);
        else
          NavigationService.Navigate(manualActivationPage);
      }
    }

    private void RadioButton_Checked(object sender, RoutedEventArgs e)
    {
      if (radioButtonOnline.IsChecked == true)
        activation.activationOption = ActivationOption.Online;
      else
        activation.activationOption = ActivationOption.Manual;
      
    }

    private void Page_Loaded(object sender, RoutedEventArgs e)
    {
      string message = activation.CheckInternet();
      
      // A machine that has already activated online cannot choose manual activation.
      if (activation.CheckActivatedOnlineBefore().StartsWith("Yes")) { 
      	radioButtonManual.IsEnabled = false;
      }
      else {
      	radioButtonManual.IsEnabled = true;
      }
      // Clears any wait cursor that was set for these tool calls.
      Mouse.OverrideCursor = null;

      // Without a connection the page skips the choice and goes straight to manual activation.
      if (!message.StartsWith("Connected"))
      {
        NavigationService.Navigate(manualActivationPage);
      }
    }
  }
}
