/*
 * Shows a fixed-size dialog where the user edits a DeepL API key and an optional proxy server and
 * port held by a DeepLHelper. The caller hands in a helper through SetConnectionDetails before
 * showing the form. Load copies that helper's values into the controls. OK writes the edited
 * values into the same helper, tests the proxy when one is set and verifies the key. Only when
 * both pass does it close with an OK result; otherwise it shows a localized error and stays open.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Reflection;
using System.Resources;
using System.Text;
using System.Windows.Forms;

namespace DeepLConnector
{
    public class DeepLSettingsDialog : Form
    {
        #region Class Data
        private GroupBox groupBox2;
        private Label lbl_PortNumber;
        private Label lbl_ProxyServer;
        private TextBox portNumberTB;
        private TextBox prServerTB;
        private static Assembly _assembly = Assembly.GetExecutingAssembly();
        /// <summary>
        /// Error texts come from this resource set, looked up with the current thread's culture.
        /// </summary>
        private static ResourceManager _resmgr = new ResourceManager("DeepLConnector.DeepLConnectorResources", _assembly);
        const string helpfile = "Catalyst.chm";
        private Button cancelButton;
        private Button okButton;
        private Button helpButton;
        private GroupBox gboxDeepLAPI;
        private Label lbl_DeepLAPI;
        private TextBox txtDeepLAPI;
        /// <summary>
        /// The constructor creates a helper, but SetConnectionDetails replaces it. Load reads
        /// whichever helper is present when the form is shown.
        /// </summary>
        public DeepLHelper m_DeepLHelper;
        private CheckBox proxyCB;
        private System.ComponentModel.Container components = null;
        #endregion

        #region Constructor
        public DeepLSettingsDialog()
        {
            m_DeepLHelper = new DeepLHelper();
            InitializeComponent();
        }
        #endregion

        #region Clean up
        protected override void Dispose( bool disposing )
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }
        #endregion

        #region IDE code
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DeepLSettingsDialog));
            this.groupBox2 = new GroupBox();
            this.proxyCB = new System.Windows.Forms.CheckBox();
            this.lbl_PortNumber = new Label();
            this.lbl_ProxyServer = new Label();
            this.portNumberTB = new TextBox();
            this.prServerTB = new TextBox();
            this.cancelButton = new Button();
            this.okButton = new Button();
            this.helpButton = new Button();
            this.gboxDeepLAPI = new GroupBox();
            this.txtDeepLAPI = new System.Windows.Forms.TextBox();
            this.lbl_DeepLAPI = new System.Windows.Forms.Label();
            this.groupBox2.SuspendLayout();
            this.gboxDeepLAPI.SuspendLayout();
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
            this.cancelButton.DialogResult = DialogResult.Cancel;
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
            // gboxDeepLAPI
            // 
            resources.ApplyResources(this.gboxDeepLAPI, "gboxDeepLAPI");
            this.gboxDeepLAPI.Controls.Add(this.txtDeepLAPI);
            this.gboxDeepLAPI.Controls.Add(this.lbl_DeepLAPI);
            this.gboxDeepLAPI.Name = "gboxDeepLAPI";
            this.gboxDeepLAPI.TabStop = false;
            // 
            // txtDeepLAPI
            // 
            resources.ApplyResources(this.txtDeepLAPI, "txtDeepLAPI");
            this.txtDeepLAPI.Name = "txtDeepLAPI";
            // 
            // lbl_DeepLAPI
            // 
            resources.ApplyResources(this.lbl_DeepLAPI, "lbl_DeepLAPI");
            this.lbl_DeepLAPI.Name = "lbl_DeepLAPI";
            // 
            // DeepLSettingsDialog
            // 
            this.AcceptButton = this.okButton;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.cancelButton;
            this.Controls.Add(this.gboxDeepLAPI);
            this.Controls.Add(this.helpButton);
            this.Controls.Add(this.portNumberTB);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.prServerTB);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.groupBox2);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DeepLSettingsDialog";
            this.Load += new System.EventHandler(this.DeepLSettingsDialog_Load);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.gboxDeepLAPI.ResumeLayout(false);
            this.gboxDeepLAPI.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        private void proxyCB_CheckedChanged(object sender, EventArgs e)
        {
            if (proxyCB.Checked)
            {
                prServerTB.Enabled = true;
                portNumberTB.Enabled = true;
            }
            else
            {
                prServerTB.Enabled = false;
                portNumberTB.Enabled = false;
                // Clearing the boxes on uncheck means a later OK passes empty server and port
                // strings to SetProxy.
                prServerTB.Text = string.Empty;
                portNumberTB.Text = string.Empty;
            }
        }
        private void okButton_Click(object sender, EventArgs e)
        {
            string apiKey = txtDeepLAPI.Text.Trim();
            // The helper is updated before testing so both checks use what was just entered. A
            // failed check puts the helper's earlier settings back, so Cancel leaves it as it was.
            ConnectionDetails accepted = m_DeepLHelper.GetConnectionDetails();
            // The key is trimmed first, so surrounding spaces are never stored.
            m_DeepLHelper.SetDeepLAPIKey(ref apiKey);
            m_DeepLHelper.UseProxy(proxyCB.Checked);
            m_DeepLHelper.SetProxy(prServerTB.Text.Trim(), portNumberTB.Text.Trim());
            // HasProxy is asked after the new settings are applied, so the test follows what was
            // just entered.
            if (m_DeepLHelper.HasProxy())
            {
                try
                {
                    m_DeepLHelper.TestProxy();
                }
                catch (Exception)
                {
                    string title = _resmgr.GetString("objectName", System.Threading.Thread.CurrentThread.CurrentCulture);
                    string message = _resmgr.GetString("invalidProxy", System.Threading.Thread.CurrentThread.CurrentCulture);
                    MessageBox.Show(message, title, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    m_DeepLHelper.SetConnectionDetails(ref accepted);
                    m_DeepLHelper.SetProxy(accepted.ProxyServer, accepted.PortNumber);
                    return;
                }
            }

            if (!m_DeepLHelper.VerifyApiKey())
            {
                string message = _resmgr.GetString("invalidAPIKey", System.Threading.Thread.CurrentThread.CurrentCulture);
                // Unlike the proxy error, this message box takes its title from the dialog's own
                // caption.
                MessageBox.Show(message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                m_DeepLHelper.SetConnectionDetails(ref accepted);
                m_DeepLHelper.SetProxy(accepted.ProxyServer, accepted.PortNumber);
                return;
            }

            // The OK button has no DialogResult of its own, unlike Cancel. The form therefore
            // closes only here, and the early returns above keep it open for correction.
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.Close();
        }
        private void cancelButton_Click(object sender, EventArgs e)
        {
            this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Close();
        }
        private void DeepLSettingsDialog_Load(object sender, EventArgs e)
        {
            // Checked is set before the text boxes are filled. If it flips to true, the handler
            // enables the boxes, and the server and port are assigned afterwards.
            proxyCB.Checked = m_DeepLHelper.HasProxy();
            prServerTB.Text = m_DeepLHelper.ProxyServer;
            portNumberTB.Text = m_DeepLHelper.PortNumber;

            // Setting Checked to false when it is already false raises no CheckedChanged event.
            // That is why the enabled state is set here directly instead of relying on the
            // handler.
            if (!m_DeepLHelper.HasProxy())
            {
                prServerTB.Enabled = false;
                portNumberTB.Enabled = false;
            }
            else
            {
                prServerTB.Enabled = true;
                portNumberTB.Enabled = true;
            }
            txtDeepLAPI.Text = m_DeepLHelper.ApiKey;
        }
        private void helpButton_Click(object sender, EventArgs e)
        {
            Help.ShowHelp(helpButton, helpfile, HelpNavigator.TopicId, "33679");
        }
        #endregion

        #region Methods
        /// <summary>
        /// Only the reference is stored, so the caller and the dialog share one helper object.
        /// Settings accepted with OK are already in the caller's object, and GetConnectionDetails
        /// returns that same object.
        /// </summary>
        public void SetConnectionDetails(ref DeepLHelper deepLHelper)
        {
            m_DeepLHelper = deepLHelper;
        }
        public DeepLHelper GetConnectionDetails()
        {
            return m_DeepLHelper;
        }
        #endregion
    }
}
