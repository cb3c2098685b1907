/*
 * Hosts a WebView2 browser in a form and tells a host window when the user closes it. The browser
 * keeps its profile data under the local application data folder. Once its core is ready, it turns
 * off dev tools and default context menus and deletes all cookies. A posted message is sent on
 * close only when the host has set both a message id and a parent window and has not called
 * SetFinished(true) first.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;


namespace WebView2Control
{
    public class WebViewForm : Form
    {
        /// <summary>
        /// Set to true by the host before its own Close; read in FormClosed.
        /// </summary>
        private bool m_bFinished;

        private int m_nUserClosedMsgID;

        /// <summary>
        /// Never assigned here, so Dispose ends up just calling base.Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private Microsoft.Web.WebView2.WinForms.WebView2 webEdgeBrowser;

        /// <summary>
        /// Target of the user-closed message; zero until SetParentWindow is called.
        /// </summary>
        private IntPtr m_hWndParent;

        [DllImport("User32.dll")]
        public static extern int PostMessage(IntPtr hWnd, int uMsg, int wParam, string lParam);

        public WebViewForm()
        {
            InitializeComponent();

            m_bFinished = false;

            m_nUserClosedMsgID = -1;
        }

        public void SetUserClosedMsgID(int nUserClosedMsgID)
        {
            m_nUserClosedMsgID = nUserClosedMsgID;
        }

        public void Navigate(string szURL)
        {
            // Source takes a Uri, and WebProxy(string) builds one from the text as its Address, so
            // text that is not a valid URI throws here.
            webEdgeBrowser.Source = new System.Net.WebProxy(szURL).Address;
        }

        private void textAddress_KeyDown(object sender, KeyEventArgs e)
        {

        }

        private void webEdgeBrowser_Click(object sender, EventArgs e)
        {

        }   

        private void btnGo_Click(object sender, EventArgs e)
        {

        }

        private void webEdgeBrowser_NavigationCompleted(object sender, Microsoft.Web.WebView2.Core.CoreWebView2NavigationCompletedEventArgs e)
        {

        }

        internal void ClearCookies()
        {
            // CoreWebView2 exists only after initialisation has completed, so this must not run
            // before that.
            webEdgeBrowser.CoreWebView2.CookieManager.DeleteAllCookies();
        }

        public void SetTitle(string szTitle)
        {
            this.Text = szTitle;
        }

        private void WebViewForm_Load(object sender, EventArgs e)
        {
           
        }

        private void WebViewForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Only a close that did not go through SetFinished(true) counts as closed by the user.
            // It is reported to the host with wParam 0 and an empty lParam string, once the host
            // has set a message id (-1 means none).
            if (!m_bFinished && m_nUserClosedMsgID > -1)
            {
                PostMessage(m_hWndParent, m_nUserClosedMsgID, 0, "");
            }
        }

        public void SetFinished(bool bFinished)
        {
            m_bFinished = bFinished;
        }              

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.webEdgeBrowser = new Microsoft.Web.WebView2.WinForms.WebView2();
            ((System.ComponentModel.ISupportInitialize)(this.webEdgeBrowser)).BeginInit();
            this.SuspendLayout();
            // 
            // webEdgeBrowser
            // 
            this.webEdgeBrowser.CreationProperties = new Microsoft.Web.WebView2.WinForms.CoreWebView2CreationProperties();
            this.webEdgeBrowser.CreationProperties.UserDataFolder = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "\\MicrosoftEdge";
            this.webEdgeBrowser.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) 
            | AnchorStyles.Left) 
            | AnchorStyles.Right)));
            this.webEdgeBrowser.BackColor = SystemColors.Window;
            this.webEdgeBrowser.Location = new Point(2, 3);
            this.webEdgeBrowser.Name = "webEdgeBrowser";
            this.webEdgeBrowser.Size = new Size(930, 712);
            this.webEdgeBrowser.TabIndex = 0;
            this.webEdgeBrowser.ZoomFactor = 1D;
            this.webEdgeBrowser.CoreWebView2InitializationCompleted += new EventHandler<Microsoft.Web.WebView2.Core.CoreWebView2InitializationCompletedEventArgs>(this.WebView2Control_CoreWebView2InitializationCompleted);
            // 
            // WebViewForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.ClientSize = new Size(934, 719);
            this.Controls.Add(this.webEdgeBrowser);
            this.HelpButton = true;
            this.MinimumSize = new Size(350, 300);
            this.Name = "WebViewForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = SizeGripStyle.Show;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "WebViewForm";
            this.FormClosed += new FormClosedEventHandler(this.WebViewForm_FormClosed);
            this.Load += new EventHandler(this.WebViewForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.webEdgeBrowser)).EndInit();
            this.ResumeLayout(false);
        }

        private void WebView2Control_CoreWebView2InitializationCompleted(object sender, Microsoft.Web.WebView2.Core.CoreWebView2InitializationCompletedEventArgs e)
        {
            // Applied each time a form's core starts, so every form begins with no cookies left
            // from earlier sessions in the shared profile folder.
            webEdgeBrowser.CoreWebView2.Settings.AreDevToolsEnabled = false;
            webEdgeBrowser.CoreWebView2.Settings.AreDefaultContextMenusEnabled = false;
            webEdgeBrowser.CoreWebView2.CookieManager.DeleteAllCookies();
        }

        private void UpdateTitleWithEvent(string message)
        {
            // include webEdgeBrowser null reference checking just in case event is raised during the process of closing
            string documentTitle = webEdgeBrowser?.CoreWebView2?.DocumentTitle ?? "Uninitialized";
            // A page titled "Home" with message "Loaded" gives the form title "Home (Loaded)".
            this.Text = $"{documentTitle} ({message})";
        }

        private void WebView2Control_KeyDown(object sender, KeyEventArgs e)
        {
            e.Handled = true;
        }

        private void CoreWebView2_HistoryChanged(object sender, object e)
        {
        }

        private void CoreWebView2_SourceChanged(object sender, Microsoft.Web.WebView2.Core.CoreWebView2SourceChangedEventArgs e)
        {
        }

        private void CoreWebView2_DocumentTitleChanged(object sender, object e)
        {
        }

        public void SetParentWindow(IntPtr hWndParent)
        {
            // Used only as the PostMessage target in FormClosed.
            m_hWndParent = hWndParent;
        }
    }
}
