/*
 * A modal settings dialog edits proxy settings and an API key held in `_ConnectionDetails`, which
 * the caller may fill before showing the form and reads back afterwards through
 * `GetConnectionDetails`. On load the stored values are copied into the controls. On OK they are
 * copied back and checked with two requests through `PackageUtil`: first a plain service address
 * to test the proxy, then a sample translation request that uses the key. The dialog closes with
 * `DialogResult.OK` only when both requests succeed.
 */
using System;
using System.Reflection;
using System.Resources;
using System.ComponentModel;
using System.Windows.Forms;
using System.Diagnostics;

namespace GoogleAPIConnector
{
    /// <summary>
    /// Summary description for MTSetup.
    /// </summary>
    public class MTSetup : System.Windows.Forms.Form
    {
        private System.ComponentModel.Container components;

        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Label lbl_PortNumber;
        private System.Windows.Forms.Label lbl_ProxyServer;
        private System.Windows.Forms.TextBox portNumberTB;
        private System.Windows.Forms.TextBox prServerTB;
        private const string helpfile = "Catalyst.chm";

        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Button helpButton;

        private static Assembly _assembly = Assembly.GetExecutingAssembly();
        private static ResourceManager _resmgr = new ResourceManager("GoogleAPIv2Connector.GoogleAPIv2Connector.", _assembly);
        private System.Windows.Forms.GroupBox gboxGoogleAPI;
        private System.Windows.Forms.Label lbl_GoogleAPI;
        private System.Windows.Forms.LinkLabel linkGoogleAPI;
        private System.Windows.Forms.TextBox txtGoogleAPI;
        private System.Windows.Forms.CheckBox proxyCB;
        /// <summary>
        /// Public so a caller can set stored settings before the form is shown; `MTSetup_Load`
        /// reads them into the controls, and `okButton_Click` writes the edited and validated
        /// values back.
        /// </summary>
        public ConnectionDetails _ConnectionDetails;
        public PackageUtil vConnectionObj;

        public ConnectionDetails GetConnectionDetails()
        {
            return _ConnectionDetails;
        }
        /// <summary>
        /// Sets defaults before the controls exist; a caller that assigns `_ConnectionDetails`
        /// after construction but before showing replaces these. `GoogleAPIKey` is not set here.
        /// </summary>
        public MTSetup()
        {
            //
            // Required for Windows Form Designer support
            //
            _ConnectionDetails.HasProxy = false;
            _ConnectionDetails.ProxyServer = "";
            _ConnectionDetails.PortNumber = "";
            _ConnectionDetails.IsValidProxy = false;
            _ConnectionDetails.IsValidAPIKey = false;
            vConnectionObj = new PackageUtil();
            InitializeComponent();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MTSetup));
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.proxyCB = new System.Windows.Forms.CheckBox();
            this.lbl_PortNumber = new System.Windows.Forms.Label();
            this.lbl_ProxyServer = new System.Windows.Forms.Label();
            this.portNumberTB = new System.Windows.Forms.TextBox();
            this.prServerTB = new System.Windows.Forms.TextBox();
            this.cancelButton = new System.Windows.Forms.Button();
            this.okButton = new System.Windows.Forms.Button();
            this.helpButton = new System.Windows.Forms.Button();
            this.gboxGoogleAPI = new System.Windows.Forms.GroupBox();
            this.linkGoogleAPI = new System.Windows.Forms.LinkLabel();
            this.txtGoogleAPI = new System.Windows.Forms.TextBox();
            this.lbl_GoogleAPI = new System.Windows.Forms.Label();
            this.groupBox2.SuspendLayout();
            this.gboxGoogleAPI.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.proxyCB);
            this.groupBox2.Controls.Add(this.lbl_PortNumber);
            this.groupBox2.Controls.Add(this.lbl_ProxyServer);
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // proxyCB
            // 
            resources.ApplyResources(this.proxyCB, "proxyCB");
            this.proxyCB.Name = "proxyCB";
            this.proxyCB.CheckedChanged += new System.EventHandler(this.proxyCB_CheckedChanged);
            // 
            // lbl_PortNumber
            // 
            resources.ApplyResources(this.lbl_PortNumber, "lbl_PortNumber");
            this.lbl_PortNumber.Name = "lbl_PortNumber";
            // 
            // lbl_ProxyServer
            // 
            resources.ApplyResources(this.lbl_ProxyServer, "lbl_ProxyServer");
            this.lbl_ProxyServer.Name = "lbl_ProxyServer";
            // 
            // portNumberTB
            // 
            resources.ApplyResources(this.portNumberTB, "portNumberTB");
            this.portNumberTB.Name = "portNumberTB";
            // 
            // prServerTB
            // 
            resources.ApplyResources(this.prServerTB, "prServerTB");
            this.prServerTB.Name = "prServerTB";
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.cancelButton, "cancelButton");
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // okButton
            // 
            resources.ApplyResources(this.okButton, "okButton");
            this.okButton.Name = "okButton";
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // helpButton
            // 
            resources.ApplyResources(this.helpButton, "helpButton");
            this.helpButton.Name = "helpButton";
            this.helpButton.Click += new System.EventHandler(this.helpButton_Click);
            // 
            // gboxGoogleAPI
            // 
            resources.ApplyResources(this.gboxGoogleAPI, "gboxGoogleAPI");
            this.gboxGoogleAPI.Controls.Add(this.linkGoogleAPI);
            this.gboxGoogleAPI.Controls.Add(this.txtGoogleAPI);
            this.gboxGoogleAPI.Controls.Add(this.lbl_GoogleAPI);
            this.gboxGoogleAPI.Name = "gboxGoogleAPI";
            this.gboxGoogleAPI.TabStop = false;
            // 
            // linkGoogleAPI
            // 
            resources.ApplyResources(this.linkGoogleAPI, "linkGoogleAPI");
            this.linkGoogleAPI.Name = "linkGoogleAPI";
            this.linkGoogleAPI.TabStop = true;
            this.linkGoogleAPI.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkGoogleAPI_LinkClicked);
            // 
            // txtGoogleAPI
            // 
            resources.ApplyResources(this.txtGoogleAPI, "txtGoogleAPI");
            this.txtGoogleAPI.Name = "txtGoogleAPI";
            // 
            // lbl_GoogleAPI
            // 
            resources.ApplyResources(this.lbl_GoogleAPI, "lbl_GoogleAPI");
            this.lbl_GoogleAPI.Name = "lbl_GoogleAPI";
            // 
            // MTSetup
            // 
            this.AcceptButton = this.okButton;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.cancelButton;
            this.Controls.Add(this.gboxGoogleAPI);
            this.Controls.Add(this.helpButton);
            this.Controls.Add(this.portNumberTB);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.prServerTB);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.groupBox2);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MTSetup";
            this.Load += new System.EventHandler(this.MTSetup_Load);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.gboxGoogleAPI.ResumeLayout(false);
            this.gboxGoogleAPI.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }


        #endregion
        private void proxyCB_CheckedChanged(object sender, System.EventArgs e)
        {
            // Unchecking clears both boxes as well as disabling them, so turning the proxy off and
            // on again starts from empty fields.
            if (proxyCB.Checked)
            {
                prServerTB.Enabled = true;
                portNumberTB.Enabled = true;
            }
            else
            {
                prServerTB.Enabled = false;
                portNumberTB.Enabled = false;
                prServerTB.Text = string.Empty;
                portNumberTB.Text = string.Empty;
            }
        }
        private void okButton_Click(object sender, System.EventArgs e)
        {
            // Proxy values are reset first, so an unchecked box always saves no proxy, even if the
            // text boxes still hold text.
            _ConnectionDetails.HasProxy = false;
            _ConnectionDetails.ProxyServer = "";
            _ConnectionDetails.PortNumber = "";
            if (proxyCB.Checked)
            {
                _ConnectionDetails.HasProxy = true;
                _ConnectionDetails.ProxyServer = prServerTB.Text;
                _ConnectionDetails.PortNumber = portNumberTB.Text;
            }

            // Trimmed so stray spaces from pasting are not sent, e.g. " abc " is stored as "abc".
            _ConnectionDetails.GoogleAPIKey = txtGoogleAPI.Text.Trim();

            string strResults = "";
            string TestAddress = GoogleConnector.ServiceBase("http://www.google.com");
            // The first request only tests that the network path, with or without the proxy,
            // reaches the service.
            _ConnectionDetails.IsValidProxy = vConnectionObj.GetServiceResponse(_ConnectionDetails, TestAddress, ref strResults);
            if (!_ConnectionDetails.IsValidProxy)
            {
                MessageBox.Show("Invalid proxy settings.\nPlease verify your proxy settings."
                    , this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                // A failed proxy test also marks the key invalid, because the key could not be
                // checked, and leaves the dialog open for correction.
                _ConnectionDetails.IsValidAPIKey = false;
                return;
            }
            // A fixed English-to-German pair and short text make a minimal translation request
            // whose success shows the key is accepted.
            LanguagePair LngPair = new LanguagePair();
            LngPair.SourceLanguage = "en";
            LngPair.TargetLanguage = "de";

            string TestAPIAddress = GoogleConnector.GenerateGoogleServiceString(_ConnectionDetails.GoogleAPIKey, LngPair, "Hello world");
            _ConnectionDetails.IsValidAPIKey = vConnectionObj.GetServiceResponse(_ConnectionDetails, TestAPIAddress, ref strResults);
            if (!_ConnectionDetails.IsValidAPIKey)
            {
                MessageBox.Show("Invalid GoogleAPI key.\nPlease verify your key."
                    , this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                // Returning without setting `DialogResult` keeps the dialog open so the user can
                // correct the key.
                return;
            }

            _ConnectionDetails.IsValidAPIKey = true;
            // Setting `DialogResult` before `Close` makes `ShowDialog` return OK to the caller.
            DialogResult = DialogResult.OK;
            Close();
        }

        private void cancelButton_Click(object sender, System.EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void linkGoogleAPI_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            linkGoogleAPI.LinkVisited = true;
            Process.Start("https://developers.google.com/translate/v2/faq#access");
        }

        private void MTSetup_Load(object sender, System.EventArgs e)
        {
            // Setting `Checked` raises `CheckedChanged` only when the value actually changes, so
            // the enabled state is set explicitly below rather than relying on that handler.
            proxyCB.Checked = _ConnectionDetails.HasProxy;
            prServerTB.Text = _ConnectionDetails.ProxyServer;
            portNumberTB.Text = _ConnectionDetails.PortNumber;
            if (!_ConnectionDetails.HasProxy)
            {
                prServerTB.Enabled = false;
                portNumberTB.Enabled = false;
            }
            else
            {
                prServerTB.Enabled = true;
                portNumberTB.Enabled = true;
            }

            txtGoogleAPI.Text = _ConnectionDetails.GoogleAPIKey;
        }

        private void helpButton_Click(object sender, System.EventArgs e)
        {
            // Opens the compiled help file beside the application at a fixed topic ID.
            Help.ShowHelp(this.helpButton, helpfile, HelpNavigator.TopicId, "33679");
        }

    }
}
