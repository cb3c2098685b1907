/*
 * A proxy settings form built in code; the caller reads Cancelled and the three proxy properties
 * after it closes. The server and port boxes follow the checkbox, and with the box unticked both
 * values read back empty.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace GoogleMT
{
    /// <summary>
    /// Proxy settings dialog, shown when the service can't be reached directly.
    /// </summary>
    public class MTSetup : Form
    {
        private CheckBox proxyCB;
        private Label lbl_ProxyServer;
        private Label lbl_PortNumber;
        private TextBox prServerTB;
        private TextBox portNumberTB;
        private Button okButton;
        private Button cancelButton;

        /// <summary>
        /// True unless the dialog was closed with OK.
        /// </summary>
        public bool Cancelled { get; private set; } = true;

        public bool ProxySettings => proxyCB.Checked;

        public string ProxyServer => proxyCB.Checked ? prServerTB.Text.Trim() : "";

        public string PortNumber => proxyCB.Checked ? portNumberTB.Text.Trim() : "";

        public MTSetup()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.proxyCB = new CheckBox();
            this.lbl_ProxyServer = new Label();
            this.lbl_PortNumber = new Label();
            this.prServerTB = new TextBox();
            this.portNumberTB = new TextBox();
            this.okButton = new Button();
            this.cancelButton = new Button();
            this.SuspendLayout();
            this.proxyCB.Location = new Point(12, 12);
            this.proxyCB.Name = "proxyCB";
            this.proxyCB.Size = new Size(200, 20);
            this.proxyCB.TabIndex = 0;
            this.proxyCB.Text = "Use a proxy server";
            this.proxyCB.CheckedChanged += new EventHandler(this.proxyCB_CheckedChanged);
            this.lbl_ProxyServer.Location = new Point(12, 43);
            this.lbl_ProxyServer.Name = "lbl_ProxyServer";
            this.lbl_ProxyServer.Size = new Size(90, 15);
            this.lbl_ProxyServer.Text = "Proxy server:";
            this.prServerTB.Enabled = false;
            this.prServerTB.Location = new Point(105, 40);
            this.prServerTB.Name = "prServerTB";
            this.prServerTB.Size = new Size(200, 20);
            this.prServerTB.TabIndex = 1;
            this.lbl_PortNumber.Location = new Point(12, 69);
            this.lbl_PortNumber.Name = "lbl_PortNumber";
            this.lbl_PortNumber.Size = new Size(90, 15);
            this.lbl_PortNumber.Text = "Port:";
            this.portNumberTB.Enabled = false;
            this.portNumberTB.Location = new Point(105, 66);
            this.portNumberTB.Name = "portNumberTB";
            this.portNumberTB.Size = new Size(80, 20);
            this.portNumberTB.TabIndex = 2;
            this.okButton.Location = new Point(149, 100);
            this.okButton.Name = "okButton";
            this.okButton.Size = new Size(75, 23);
            this.okButton.TabIndex = 3;
            this.okButton.Text = "OK";
            this.okButton.Click += new EventHandler(this.okButton_Click);
            this.cancelButton.DialogResult = DialogResult.Cancel;
            this.cancelButton.Location = new Point(230, 100);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new Size(75, 23);
            this.cancelButton.TabIndex = 4;
            this.cancelButton.Text = "Cancel";
            this.AcceptButton = this.okButton;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new Size(317, 135);
            this.Controls.AddRange(new Control[] { this.proxyCB, this.lbl_ProxyServer, this.prServerTB, this.lbl_PortNumber, this.portNumberTB, this.okButton, this.cancelButton });
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MTSetup";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Google Translate Proxy Settings";
            this.ResumeLayout(false);
        }

        private void proxyCB_CheckedChanged(object sender, EventArgs e)
        {
            prServerTB.Enabled = proxyCB.Checked;
            portNumberTB.Enabled = proxyCB.Checked;
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            // Only OK clears Cancelled; Cancel, Escape and the close box leave it true.
            // DialogResult is set as well, so a caller of ShowDialog also sees OK.
            Cancelled = false;
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
