/*
 * Builds the main navigation window. The constructor finds the SDK folders through registry values
 * with fixed fallbacks and decides which converters are installed. It also decides whether OEM
 * mode applies, which happens when the machine ID console tool is absent or Aws is set. It hides
 * the navigation buttons of missing converters and creates every page once, so later clicks reuse
 * the same instances. Each navigation click calls ActivateWindow to restyle the buttons and then
 * navigates mainFrame. Activation pages exist only outside OEM mode, and their static events send
 * control back here to choose the next page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Reflection;
using System.IO;
using System.Windows.Markup;

namespace ActionCenter
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Read by the constructor, so it must be set before any MainWindow is created. When true
        /// it forces OEM mode and hides the activation button.
        /// </summary>
        internal static bool Aws { get; set; }

        /// <summary>
        /// True when the machine ID console tool is missing or Aws is set. In that case the
        /// activation pages below are never created and stay null, and only oemInstructionsPage is
        /// built.
        /// </summary>
        private bool oem;
        private bool wordInstalled;
        private bool excelInstalled;
        private bool htmlInstalled;

        private Activation activation;
        private WelcomePage welcomePage;
        private ExplorePage explorePage;
        private SampleCodePage sampleCodePage;
        private GetHelpPage getHelpPage;
        private OnlineActivationPage onlineActivationPage;
        private OnlineActivatedPage onlineActivatedPage;
        private ActivationWaitPage activationWaitPage;
        private ActivationOptionsPage activationOptionsPage;
        private ManualActivationPage manualActivationPage;
        private ManualActivatedPage manualActivatedPage;
        private RequestTrialExtensionPage requestTrialExtensionPage;
        private OEMInstructionsPage oemInstructionsPage;

        /// <summary>
        /// The manual currently chosen for the Documentation button. It is set to one of the three
        /// viewers below, and ActivateWindow compares it by reference to decide which documentation
        /// sub-button to highlight.
        /// </summary>
        private DocumentViewer documentViewer;
        private DocumentViewer documentViewerWord;
        private DocumentViewer documentViewerExcel;
        private DocumentViewer documentViewerHTML;

        public MainWindow()
        {
            InitializeComponent();

            // Each path is looked up in the order 64-bit value, plain value, fixed default. The
            // String.Empty default makes an absent value fall through to the next source, and so does
            // the null that comes back when the key itself is absent.
            string dllPath =
                (string)Microsoft.Win32.Registry.GetValue(
                "HKEY_LOCAL_MACHINE\\SOFTWARE\\TORMENEX Technologies\\easyConverter SDK 5",
                "ProgramPath64", String.Empty);
            if (String.IsNullOrEmpty(dllPath))
                dllPath =
                    (string)Microsoft.Win32.Registry.GetValue(
                    "HKEY_LOCAL_MACHINE\\SOFTWARE\\TORMENEX Technologies\\easyConverter SDK 5",
                    "ProgramPath", String.Empty);
            if (String.IsNullOrEmpty(dllPath))
                dllPath = @"c:\Program Files\TORMENEX Technologies\easyConverter SDK 5\Common\";

            // The tool is looked for in the program folder found above, so OEM mode can come from
            // an installation without it or from Aws alone.
            oem = !File.Exists(Path.Combine(dllPath, "MachineID-Console.exe")) || Aws;

            string rtfPath =
                (string)Microsoft.Win32.Registry.GetValue(
                "HKEY_LOCAL_MACHINE\\SOFTWARE\\TORMENEX Technologies\\easyConverter SDK 5",
                "RtfPath64", String.Empty);
            if (String.IsNullOrEmpty(rtfPath))
                rtfPath =
                    (string)Microsoft.Win32.Registry.GetValue(
                    "HKEY_LOCAL_MACHINE\\SOFTWARE\\TORMENEX Technologies\\easyConverter SDK 5",
                    "RtfPath", String.Empty);
            if (String.IsNullOrEmpty(rtfPath))
                rtfPath = @"c:\Program Files\TORMENEX Technologies\easyConverter SDK 5\Rtf\";

            string htmlPath =
                (string)Microsoft.Win32.Registry.GetValue(
                "HKEY_LOCAL_MACHINE\\SOFTWARE\\TORMENEX Technologies\\easyConverter SDK 5",
                "HtmlPath64", String.Empty);
            if (String.IsNullOrEmpty(htmlPath))
                htmlPath =
                    (string)Microsoft.Win32.Registry.GetValue(
                    "HKEY_LOCAL_MACHINE\\SOFTWARE\\TORMENEX Technologies\\easyConverter SDK 5",
                    "HtmlPath", String.Empty);
            if (String.IsNullOrEmpty(htmlPath))
                htmlPath = @"c:\Program Files\TORMENEX Technologies\easyConverter SDK 5\Html\";

            // Word and Excel are both detected from the same RTF library, so the two flags are
            // always equal.
            wordInstalled = excelInstalled = File.Exists(Path.Combine(rtfPath, "beconv.dll"));
            htmlInstalled = File.Exists(Path.Combine(htmlPath, "beconvh.dll"));

            // Because Word and Excel share one flag, count can only be 0, 1 (HTML alone), 2 (Word
            // and Excel) or 3.
            int count = 0;
            if (wordInstalled)
                count++;
            if (excelInstalled)
                count++;
            if (htmlInstalled)
                count++;

            if (!wordInstalled)
            {
                buttonWord.Visibility = rectWordSeparator.Visibility = Visibility.Collapsed;
            }
            if (!excelInstalled)
            {
                buttonExcel.Visibility = rectExcelSeparator.Visibility = Visibility.Collapsed;
            }
            if (!htmlInstalled)
            {
                buttonHTML.Visibility = Visibility.Collapsed;
            }
            // With more than one manual, only the sub-buttons for missing converters are hidden.
            // With one or none, the whole sub-list and its separator are hidden, because the
            // Documentation button alone already opens the only manual. Example: HTML alone gives
            // count 1, so every documentation sub-button is collapsed.
            if (count > 1)
            {
                if (!wordInstalled) buttonWordDoc.Visibility = rectWordDocSeparator.Visibility = Visibility.Collapsed;
                if (!excelInstalled) buttonExcelDoc.Visibility = rectExcelDocSeparator.Visibility = Visibility.Collapsed;
                if (!htmlInstalled) buttonHTMLDoc.Visibility = Visibility.Collapsed;
            }
            else
            {
                rectDocSeparator.Visibility = buttonWordDoc.Visibility = rectWordDocSeparator.Visibility = buttonExcelDoc.Visibility = rectExcelDocSeparator.Visibility = buttonHTMLDoc.Visibility = Visibility.Collapsed;
            }

            if (Aws)
                bACTV.Visibility = Visibility.Collapsed;

            activation = new Activation();

            welcomePage = new WelcomePage();

            explorePage = new ExplorePage(wordInstalled, excelInstalled, htmlInstalled);
            // Subscribed before any navigation, so FireTabChanged from ActivateWindow can already
            // update the explorer button highlights.
            explorePage.TabChanged += new ExplorePage.TabChangedEvent(explorePage_TabChanged);

            sampleCodePage = new SampleCodePage();

            getHelpPage = new GetHelpPage(wordInstalled, htmlInstalled, Aws);
            getHelpPage.ExtendTrialClick += ExtendTrialClick;

            // The manual archives are looked up beside the resource assembly, not in the SDK
            // folders found above.
            String fnWord = System.IO.Path.GetDirectoryName
                (System.Windows.Application.ResourceAssembly.Location);
            string wordZipFileName = Path.Combine(fnWord, "PDF2WordManual.zip");
            string excelZipFileName = Path.Combine(fnWord, "PDF2ExcelManual.zip");
            string htmlZipFileName = Path.Combine(fnWord, "PDF2HTMLManual.zip");

            if (wordInstalled)
                documentViewerWord = new DocumentViewer(wordZipFileName, oem);

            if (excelInstalled)
                documentViewerExcel = new DocumentViewer(excelZipFileName, oem);

            if (htmlInstalled)
                documentViewerHTML = new DocumentViewer(htmlZipFileName, oem);

            // The default manual is chosen in the order Word, HTML, Excel among those installed.
            if (wordInstalled)
                documentViewer = documentViewerWord;
            else if (htmlInstalled)
                documentViewer = documentViewerHTML;
            else if (excelInstalled)
                documentViewer = documentViewerExcel;
            else
            {
                // With no converter installed, a Word viewer is still created so the Documentation
                // button always has a viewer to navigate to.
                if (documentViewerWord == null)
                    documentViewerWord = new DocumentViewer(wordZipFileName, oem);
                documentViewer = documentViewerWord;
            }

            if (oem)
            {
                oemInstructionsPage = new OEMInstructionsPage();
            }
            else
            {

                string translation = string.Empty;
                string actStatus = activation.Status;
                // Only one trailing newline is removed before the status is translated.
                if (actStatus.EndsWith("\n"))
                    actStatus = actStatus.Remove(actStatus.Length - 1);
                translation = Activation.Translate(actStatus);

                onlineActivationPage = new OnlineActivationPage(activation);
                // OnlineActivated, OnlineDeactivated, Activated and Deactivated are subscribed
                // through the page class names, so they are static events rather than instance
                // events.
                OnlineActivationPage.OnlineActivated += new EventHandler(OnlineProductActivated);

                onlineActivatedPage = new OnlineActivatedPage(activation);
                OnlineActivatedPage.OnlineDeactivated += new EventHandler(OnlineProductDeactivated);

                manualActivationPage = new ManualActivationPage(translation, activation);
                // The manual activation page and the trial extension page both lead to
                // ProductActivated, which shows the refreshed manual-activated page.
                ManualActivationPage.Activated += ProductActivated;

                manualActivatedPage = new ManualActivatedPage(activation);
                ManualActivatedPage.Deactivated += ProductDeactivated;

                requestTrialExtensionPage = new RequestTrialExtensionPage(activation);
                RequestTrialExtensionPage.Activated += ProductActivated;

                activationWaitPage = new ActivationWaitPage();

                // The options page receives the three pages it can lead to, which are created
                // above for that reason.
                activationOptionsPage = new ActivationOptionsPage(translation, activation, onlineActivationPage, manualActivationPage, requestTrialExtensionPage);
            }
            // ActivateWindow is not called here, so the navigation buttons start with whatever
            // styles the markup gives them.
            mainFrame.Navigate(welcomePage);
        }

        /// <summary>
        /// Fills the text block with alternating plain and bold runs, putting each run of digits in
        /// bold. A segment is flushed whenever the text switches between digits and non-digits.
        /// Example: "You have 14 days left" gives a plain run "You have ", a bold run "14" and a
        /// plain run " days left". An empty string leaves the block cleared with no runs.
        /// </summary>
        public static void DisplayDaysLeft(TextBlock textBlockDaysLeft, string daysLeftText)
        {
            textBlockDaysLeft.Inlines.Clear();

            StringBuilder sb = new StringBuilder();

            bool doDigit = false;
            for (int i = 0; i < daysLeftText.Length; i++)
            {
                if (daysLeftText[i] >= '0' && daysLeftText[i] <= '9')
                {
                    if (!doDigit)
                    {
                        // The length check stops a text that starts with a digit from adding an
                        // empty plain run first.
                        if (sb.Length > 0)
                            textBlockDaysLeft.Inlines.Add(new Run(sb.ToString()));
                        doDigit = true;
                        sb = new StringBuilder();
                    }
                }
                else
                {
                    if (doDigit)
                    {
                        if (sb.Length > 0)
                            textBlockDaysLeft.Inlines.Add(new Bold(new Run(sb.ToString())));
                        doDigit = false;
                        sb = new StringBuilder();
                    }
                }
                sb.Append(daysLeftText[i]);
            }
            // The last segment has not met a switch, so it is flushed here with the style of its
            // kind.
            if (sb.Length > 0)
            {
                if (doDigit)
                    textBlockDaysLeft.Inlines.Add(new Bold(new Run(sb.ToString())));
                else
                    textBlockDaysLeft.Inlines.Add(new Run(sb.ToString()));
            }
        }

        /// <summary>
        /// Resets every navigation and explorer button to the unselected style, then highlights the
        /// one for the given page key. An unknown key highlights the welcome button. The main image
        /// is hidden only for documentation.
        /// </summary>
        private void ActivateWindow(string page)
        {
            this.buttonWord.Style = this.buttonExcel.Style = this.buttonHTML.Style = this.bWELC.Style = this.bACTV.Style = this.bSMPL.Style = this.bXPLR.Style = this.bDOCU.Style = this.bHELP.Style = this.FindResource("button_NAV_NO") as Style;

            this.mainImage.Visibility = (page == "DOCU" ? System.Windows.Visibility.Collapsed : System.Windows.Visibility.Visible);

            switch (page)
            {
                case "WELC": this.bWELC.Style = this.FindResource("button_NAV_YO") as Style; break;
                case "ACTV": this.bACTV.Style = this.FindResource("button_NAV_YO") as Style; break;
                case "SMPL": this.bSMPL.Style = this.FindResource("button_NAV_YO") as Style; break;
                case "XPLR":
                    this.bXPLR.Style = this.FindResource("button_NAV_YO") as Style;
                    // The explorer buttons were just reset, so the tab change is raised again to
                    // highlight the button of the current tab.
                    explorePage.FireTabChanged();
                    break;
                case "DOCU":
                    this.bDOCU.Style = this.FindResource("button_NAV_YO") as Style;
                    // This is a reference comparison, so the caller must set documentViewer before
                    // calling ActivateWindow.
                    if (documentViewer == documentViewerWord)
                    {
                        this.buttonWordDoc.Style = this.FindResource("button_NAV_YO") as Style;
                        this.buttonExcelDoc.Style = this.buttonHTMLDoc.Style = this.FindResource("button_NAV_NO") as Style;
                    }
                    else if (documentViewer == documentViewerExcel)
                    {
                        this.buttonExcelDoc.Style = this.FindResource("button_NAV_YO") as Style;
                        this.buttonWordDoc.Style = this.buttonHTMLDoc.Style = this.FindResource("button_NAV_NO") as Style;
                    }
                    else if (documentViewer == documentViewerHTML)
                    {
                        this.buttonHTMLDoc.Style = this.FindResource("button_NAV_YO") as Style;
                        this.buttonWordDoc.Style = this.buttonExcelDoc.Style = this.FindResource("button_NAV_NO") as Style;
                    }
                    break;
                case "HELP": this.bHELP.Style = this.FindResource("button_NAV_YO") as Style; break;
                default: this.bWELC.Style = this.FindResource("button_NAV_YO") as Style; break;
            }

            // Leaving documentation clears all documentation sub-buttons.
            if (page != "DOCU")
                this.buttonWordDoc.Style = this.buttonExcelDoc.Style = this.buttonHTMLDoc.Style = this.FindResource("button_NAV_NO") as Style;
        }

        private void WelcomeButton_Click(object sender, RoutedEventArgs e)
        {
            ActivateWindow("WELC");
            this.mainFrame.Navigate(welcomePage);
        }

        /// <summary>
        /// In OEM mode shows the OEM instructions. Otherwise, an expired or corrupt status sends
        /// the user through the wait page to the options page. A license key together with an
        /// online activation code shows the refreshed online-activated page. A license key alone
        /// shows the manual-activated page. With no key, the user goes to the options page through
        /// the wait page.
        /// </summary>
        private void ActivationButton_Click(object sender, RoutedEventArgs e)
        {
            ActivateWindow("ACTV");

            if (oem)
                mainFrame.Navigate(oemInstructionsPage);
            else
            {
                // The status is matched by prefix against fixed English messages, so a changed
                // message text would skip this branch.
                if (activation.Status.StartsWith("Sorry, this license key has expired")
                 || activation.Status.StartsWith("Sorry, your installation is corrupt"))
                {
                    // JumpToPage is set before navigating, so the wait page knows which page to
                    // move on to.
                    activationWaitPage.JumpToPage = activationOptionsPage;
                    mainFrame.Navigate(activationWaitPage);
                }
                else
                    if (activation.LicenseKey.Length > 0 && activation.OnlineActivationCode.Length > 0)
                    {
                        onlineActivatedPage.Update();
                        mainFrame.Navigate(onlineActivatedPage);
                    }
                    else if (activation.LicenseKey.Length > 0)
                        mainFrame.Navigate(manualActivatedPage);
                    else
                    {
                        activationWaitPage.JumpToPage = activationOptionsPage;
                        mainFrame.Navigate(activationWaitPage);
                    }
            }
        }

        private void ExploreButton_Click(object sender, RoutedEventArgs e)
        {
            ActivateWindow("XPLR");
            this.mainFrame.Navigate(explorePage);
        }

        /// <summary>
        /// ActivateWindow first highlights the current tab, then ActivateTab selects Word. If the
        /// tab was already selected, no selection event fires, but the highlight is already
        /// correct. The explorer program is also launched, and a failed launch is ignored.
        /// </summary>
        private void ExploreWordButton_Click(object sender, RoutedEventArgs e)
        {
            ActivateWindow("XPLR");
            this.mainFrame.Navigate(explorePage);
            explorePage.ActivateTab("Word");
            try
            {
                string path = Assembly.GetEntryAssembly().Location;
                path = Path.GetDirectoryName(path);
                string exePath = Path.Combine(path, @"PDF2WordExplorer.exe");
                System.Diagnostics.Process.Start(exePath);
            }
            catch
            {
            }
        }

        private void ExploreExcelButton_Click(object sender, RoutedEventArgs e)
        {
            ActivateWindow("XPLR");
            this.mainFrame.Navigate(explorePage);
            explorePage.ActivateTab("Excel");
            try
            {
                string path = Assembly.GetEntryAssembly().Location;
                path = Path.GetDirectoryName(path);
                string exePath = Path.Combine(path, @"PDF2ExcelExplorer.exe");
                System.Diagnostics.Process.Start(exePath);
            }
            catch
            {
            }
        }

        private void ExploreHTMLButton_Click(object sender, RoutedEventArgs e)
        {
            ActivateWindow("XPLR");
            this.mainFrame.Navigate(explorePage);
            explorePage.ActivateTab("HTML");
            try
            {
                string path = Assembly.GetEntryAssembly().Location;
                path = Path.GetDirectoryName(path);
                string exePath = Path.Combine(path, @"PDF2HTMLExplorer.exe");
                System.Diagnostics.Process.Start(exePath);
            }
            catch
            {
            }
        }

        /// <summary>
        /// The index uses ExplorePage's fixed order (0 Word, 1 Excel, 2 HTML), not the visible tab
        /// position. Any other value changes nothing.
        /// </summary>
        private void explorePage_TabChanged(int tabIndex)
        {
            switch(tabIndex)
            {
                case 0: this.buttonWord.Style = this.FindResource("button_NAV_YO") as Style;
                        this.buttonExcel.Style = this.buttonHTML.Style = this.FindResource("button_NAV_NO") as Style;
                        break;
                case 1: this.buttonExcel.Style = this.FindResource("button_NAV_YO") as Style;
                        this.buttonWord.Style = this.buttonHTML.Style = this.FindResource("button_NAV_NO") as Style;
                        break;
                case 2: this.buttonHTML.Style = this.FindResource("button_NAV_YO") as Style;
                        this.buttonWord.Style = this.buttonExcel.Style = this.FindResource("button_NAV_NO") as Style;
                        break;
            }
        }

        private void DocumentationButton_Click(object sender, RoutedEventArgs e)
        {
            ActivateWindow("DOCU");
            this.mainFrame.Navigate(documentViewer);
        }

        private void DocumentationWordButton_Click(object sender, RoutedEventArgs e)
        {
            // Stored first, so the highlight in ActivateWindow matches the new choice and the
            // Documentation button later reopens this manual.
            documentViewer = documentViewerWord;
            ActivateWindow("DOCU");
            this.mainFrame.Navigate(documentViewerWord);
        }

        private void DocumentationExcelButton_Click(object sender, RoutedEventArgs e)
        {
            documentViewer = documentViewerExcel;
            ActivateWindow("DOCU");
            this.mainFrame.Navigate(documentViewerExcel);
        }

        private void DocumentationHTMLButton_Click(object sender, RoutedEventArgs e)
        {
            documentViewer = documentViewerHTML;
            ActivateWindow("DOCU");
            this.mainFrame.Navigate(documentViewerHTML);
        }

        private void SampleCodeButton_Click(object sender, RoutedEventArgs e)
        {
            ActivateWindow("SMPL");
            this.mainFrame.Navigate(sampleCodePage);
        }

        private void GetHelpButton_Click(object sender, RoutedEventArgs e)
        {
            ActivateWindow("HELP");
            this.mainFrame.Navigate(getHelpPage);
        }

        /// <summary>
        /// Raised by both the manual activation page and the trial extension page. The activated
        /// page is refreshed before it is shown.
        /// </summary>
        private void ProductActivated(object sender, EventArgs e)
        {
            manualActivatedPage.Update();
            mainFrame.Navigate(manualActivatedPage);
        }

        private void OnlineProductActivated(object sender, EventArgs e)
        {
            onlineActivatedPage.Update();
            mainFrame.Navigate(onlineActivatedPage);
        }

        private void ProductDeactivated(object sender, EventArgs e)
        {
            // After a manual deactivation the activation page is refreshed and shown again.
            manualActivationPage.Update();
            mainFrame.Navigate(manualActivationPage);
        }

        private void OnlineProductDeactivated(object sender, EventArgs e)
        {
            // After an online deactivation the user goes back through the wait page to the
            // activation options.
            activationWaitPage.JumpToPage = activationOptionsPage;
            mainFrame.Navigate(activationWaitPage);
        }

        private void ExtendTrialClick(object sender, EventArgs e)
        {
            // In OEM mode opens the support request web page with the system's default handler and
            // ignores any failure. Otherwise it shows the trial extension page under the
            // activation highlight. That page exists only outside OEM mode.
            if (oem)
                try
                {
                    System.Diagnostics.Process.Start("http://www.support-portal.example/support/submit_support_request.htm");
                }
                catch
                {
                }
            else
            {
                ActivateWindow("ACTV");
                mainFrame.Navigate(requestTrialExtensionPage);
            }
        }

    }
}
