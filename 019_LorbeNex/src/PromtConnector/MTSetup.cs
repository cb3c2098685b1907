/*
 * Collects the translation server address, its login and an optional proxy in a fixed dialog. On
 * OK it builds a PTService client from them, asks it for its data set and copies each direction's
 * Name into LanguageDirections. The properties backed by text boxes let a caller fill the fields
 * before showing the dialog and read them afterwards. Cancelled and Connected change only after
 * the server call returns without an exception; a failure shows the message and keeps the dialog
 * open.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Net;
using System.Windows.Forms;
using LorbeNex.localhost;

namespace PromtConnector
{
    /// <summary>
    /// Settings dialog: the translation server with its user and password, and an optional proxy.
    /// OK tests the server (GetPTServiceDataSet) and keeps its directions; only a working server
    /// closes it with OK.
    /// </summary>
    public class MTSetup : Form
    {
        private TextBox serverUrlBox;
        private TextBox usernameBox;
        private TextBox passwordBox;
        private CheckBox proxyCB;
        private TextBox prServerTB;
        private TextBox portNumberTB;
        private TextBox proxyUsernameBox;
        private TextBox proxyPasswordBox;
        private Button okButton;
        private Button cancelButton;

        /// <summary>
        /// Stays true after Cancel, Escape or the title-bar close; only a successful OK clears it.
        /// </summary>
        public bool Cancelled { get; private set; } = true;

        public bool Connected { get; private set; }

        /// <summary>
        /// Cleared before the server call on every OK, so after a failed attempt it holds none of
        /// an earlier server's directions.
        /// </summary>
        public ArrayList LanguageDirections { get; set; } = new ArrayList();

        public int SelectedDirection { get; set; } = -1;

        public string SourceLang { get; set; }

        public string TargetLang { get; set; }

        public bool ProxySettings { get => proxyCB.Checked; set => proxyCB.Checked = value; }

        public string ProxyServer { get => prServerTB.Text; set => prServerTB.Text = value; }

        public string PortNumber { get => portNumberTB.Text; set => portNumberTB.Text = value; }

        public string ProxyUsername { get => proxyUsernameBox.Text; set => proxyUsernameBox.Text = value; }

        public string ProxyPassword { get => proxyPasswordBox.Text; set => proxyPasswordBox.Text = value; }

        public string ProMTServerUrl { get => serverUrlBox.Text; set => serverUrlBox.Text = value; }

        public string ProMTUsername { get => usernameBox.Text; set => usernameBox.Text = value; }

        public string ProMTPassword { get => passwordBox.Text; set => passwordBox.Text = value; }

        public MTSetup()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.serverUrlBox = new TextBox();
            this.usernameBox = new TextBox();
            this.passwordBox = new TextBox();
            this.proxyCB = new CheckBox();
            this.prServerTB = new TextBox();
            this.portNumberTB = new TextBox();
            this.proxyUsernameBox = new TextBox();
            this.proxyPasswordBox = new TextBox();
            this.okButton = new Button();
            this.cancelButton = new Button();
            this.SuspendLayout();
            AddField("Server URL:", this.serverUrlBox, "serverUrlBox", 12, 0);
            AddField("User name:", this.usernameBox, "usernameBox", 40, 1);
            AddField("Password:", this.passwordBox, "passwordBox", 68, 2);
            this.passwordBox.PasswordChar = '*';
            this.proxyCB.Location = new Point(12, 98);
            this.proxyCB.Name = "proxyCB";
            this.proxyCB.Size = new Size(200, 20);
            this.proxyCB.TabIndex = 3;
            this.proxyCB.Text = "Use a proxy server";
            AddField("Proxy server:", this.prServerTB, "prServerTB", 124, 4);
            AddField("Port:", this.portNumberTB, "portNumberTB", 152, 5);
            AddField("Proxy user:", this.proxyUsernameBox, "proxyUsernameBox", 180, 6);
            AddField("Proxy password:", this.proxyPasswordBox, "proxyPasswordBox", 208, 7);
            this.proxyPasswordBox.PasswordChar = '*';
            this.okButton.Location = new Point(216, 244);
            this.okButton.Name = "okButton";
            this.okButton.Size = new Size(75, 23);
            this.okButton.TabIndex = 8;
            this.okButton.Text = "OK";
            this.okButton.Click += new EventHandler(this.okButton_Click);
            this.cancelButton.DialogResult = DialogResult.Cancel;
            this.cancelButton.Location = new Point(297, 244);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new Size(75, 23);
            this.cancelButton.TabIndex = 9;
            this.cancelButton.Text = "Cancel";
            this.AcceptButton = this.okButton;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new Size(384, 279);
            this.Controls.Add(this.proxyCB);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.cancelButton);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MTSetup";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "PROMT Connector Settings";
            this.ResumeLayout(false);
        }

        /// <summary>
        /// The label sits 3 pixels below its box to line up the text; the box spans x 125 to 372,
        /// leaving the same 12-pixel margin as the left edge inside the 384-wide client area.
        /// </summary>
        private void AddField(string text, TextBox box, string name, int top, int tabIndex)
        {
            Label label = new Label();
            label.Location = new Point(12, top + 3);
            label.Size = new Size(110, 15);
            label.Text = text;
            box.Location = new Point(125, top);
            box.Name = name;
            box.Size = new Size(247, 20);
            box.TabIndex = tabIndex;
            this.Controls.Add(label);
            this.Controls.Add(box);
        }

        /// <summary>
        /// The dialog's own test call: the server's data set, with the URL, user and password held
        /// here, as the connector makes it.
        /// </summary>
        private void okButton_Click(object sender, EventArgs e)
        {
            try
            {
                PTService service = new PTService();
                // Credentials are attached only when both fields are non-empty; with either blank
                // none are set here.
                if (ProMTUsername.Length > 0 && ProMTPassword.Length > 0)
                {
                    service.Credentials = new NetworkCredential(ProMTUsername, ProMTPassword);
                }
                string url = ProMTServerUrl.Trim();
                service.Url = url.Contains("/Services/PTService.asmx") ? url : url + "/Services/PTService.asmx";
                if (ProxySettings)
                {
                    service.Proxy = new WebProxy("http://" + ProxyServer + ":" + PortNumber + "/", true);
                    service.Proxy.Credentials = new NetworkCredential(ProxyUsername, ProxyPassword);
                }
                LanguageDirections.Clear();
                foreach (PTSDataSet.DirectionsRow direction in service.GetPTServiceDataSet().Directions)
                {
                    LanguageDirections.Add(direction.Name);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return;
            }
            Connected = true;
            Cancelled = false;
            // okButton has no DialogResult of its own, so it is set here, and a failure leaves the
            // dialog open.
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
