/*
 * Shows a static HTML page telling OEM-licensed users that no activation is needed and that the
 * license key is set in their own code, with two C# samples. The page is rendered from a string in
 * the constructor, so nothing is loaded from disk or network.
 */
using System.Windows;
using System.Windows.Controls;

namespace ActionCenter
{
   /// <summary>
   /// Interaction logic for OEMInstructionsPage.xaml
   /// </summary>
   public partial class OEMInstructionsPage : Page
   {
      public OEMInstructionsPage()
      {
         InitializeComponent();
         // Inside the verbatim string each doubled quote becomes one quote in the HTML, so the
         // samples display as ordinary C# string literals.
         webBrowser.NavigateToString(
@"<!DOCTYPE html><html><head><style type=""text/css"">html{overflow:auto;}p{font-family: ""Segoe UI"", Arial, Helvetica, sans-serif; font-size: 10pt;}</style></head><body>
<p>You are running the OEM Licensing version of easyConverter SDK, which does not require activation.</p>
<p>Instead, you are required to set the license key programmaticaly from you code. For example:</p>
<pre>using(PDF2Word pdf2word = new PDF2Word())
{
   pdf2word.LicenseKey = ""1111-2222-3333-4444-5555"";
   pdf2word.ConvertToWord(
      @""c:\test\input.pdf"",
      @""c:\test\output.docx"");
}</pre>
<p>or</p>
<pre>using(PDF2HTML pdf2html = new PDF2HTML())
{
   pdf2html.LicenseKey = ""1111-2222-3333-4444-5555"";
   pdf2html.ConvertToHTML(
      @""c:\test\input.pdf"",
      @""c:\test\output.html"");
}</pre>
</body></html>");
      }
   }
}
