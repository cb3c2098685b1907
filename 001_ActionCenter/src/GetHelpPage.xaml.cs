/*
 * A help page that shows support and getting-started buttons only for the converters the caller
 * reports as installed, and opens fixed web pages through the shell when they are clicked. The
 * three flags are passed once to the constructor, which sets button visibility and captions there
 * and nowhere else. The trial-extension button does no work of its own and hands the click to
 * whoever set ExtendTrialClick.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;

namespace ActionCenter
{
   /// <summary>
   /// Interaction logic for GetHelpPage.xaml
   /// </summary>
   public partial class GetHelpPage : Page
   {
      /// <summary>
      /// When true, the constructor collapses the purchase and trial-extension buttons.
      /// </summary>
      bool aws = false;
      bool wordInstalled;
      bool htmlInstalled;

      /// <summary>
      /// Set by the owner of the page; buttonExtend_Click forwards its sender here with null event
      /// args, and does nothing while this is null.
      /// </summary>
      public EventHandler ExtendTrialClick = null;

      public GetHelpPage(bool a_wordInstalled, bool a_htmlInstalled, bool a_aws)
      {
         this.aws = a_aws;
         this.wordInstalled = a_wordInstalled;
         this.htmlInstalled = a_htmlInstalled;

          
         InitializeComponent();
          // Word and HTML buttons are shown or collapsed in pairs, support and getting-started
          // together.
          buttonSupportWord.Visibility =  buttonFAQWord.Visibility = wordInstalled ? Visibility.Visible : Visibility.Collapsed;
         buttonSupportHTML.Visibility = buttonFAQHTML.Visibility = htmlInstalled ? Visibility.Visible : Visibility.Collapsed;

         // Runs when at most one converter is installed. Everything from " (PDF2" onward is cut
         // from the Word captions, and the short text is copied onto the HTML buttons too, so both
         // pairs end up with identical captions.
         if (!wordInstalled || !htmlInstalled)
         {
            string t = (string)buttonSupportWord.Content;

            t = t.Substring(0, t.IndexOf(" (PDF2"));

            buttonSupportHTML.Content = buttonSupportWord.Content = t;

            t = (string)buttonFAQWord.Content;

            t = t.Substring(0, t.IndexOf(" (PDF2"));

            buttonFAQHTML.Content = buttonFAQWord.Content = t;
         }

         if (aws)
         {
            buttonPurchase.Visibility = System.Windows.Visibility.Collapsed;
            buttonExtend.Visibility = System.Windows.Visibility.Collapsed;
         }
      }

      private void buttonSupportWord_Click(object sender, RoutedEventArgs e)
      {
         // Failures to launch the browser are swallowed, so with no handler for the URL a click
         // does nothing.
         try
         {
            Process.Start("http://converter.example/support/easyconvertersdk-word.htm");
         }
         catch { }
      }

      private void buttonSupportHTML_Click(object sender, RoutedEventArgs e)
      {
         try
         {
            Process.Start("http://converter.example/support/easyconvertersdk-html.htm");
         }
         catch { }
      }

      private void buttonPurchase_Click(object sender, RoutedEventArgs e)
      {
         try
         {
            Process.Start("http://www.converter.example/purchase/");
         }
         catch { }
      }

      private void buttonExtend_Click(object sender, RoutedEventArgs e)
      {
         if (this.ExtendTrialClick != null)
         {
            this.ExtendTrialClick(sender, null);
         }
      }

      private void buttonFAQWord_Click(object sender, RoutedEventArgs e)
      {
         try
         {
            Process.Start("http://www.converter.example/easyconverter/sdk/pdf-to-word/getting_started.htm");
         }
         catch { }
      }

      private void buttonFAQHTML_Click(object sender, RoutedEventArgs e)
      {
         try
         {
            Process.Start("http://www.converter.example/easyconverter/sdk/pdf-to-html/getting_started.htm");
         }
         catch { }
      }
   }
}
