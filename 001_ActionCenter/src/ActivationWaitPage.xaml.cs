using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ActionCenter
{
   /// <summary>
   /// Interaction logic for ActivationWaitPage.xaml: shows the wait cursor while the slow tool
   /// calls of the next page run (that page clears it), then moves on to it.
   /// </summary>
   public partial class ActivationWaitPage : Page
   {
      public ActivationWaitPage()
      {
         InitializeComponent();
      }

      public Page JumpToPage { get; set; }

      private void Page_Loaded(object sender, RoutedEventArgs e)
      {
         Mouse.OverrideCursor = Cursors.Wait;
         NavigationService.Navigate(JumpToPage);
      }
   }
}
