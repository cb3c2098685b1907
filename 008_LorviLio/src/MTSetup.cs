/*
 * A settings form built in code. Load fills the fields from _ConnectionDetails, so the caller must
 * set it before the form is shown. The proxy boxes are enabled only while the checkbox is ticked.
 * OK writes the trimmed values back for GetConnectionDetails, while Cancel closes and leaves
 * _ConnectionDetails unchanged.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace LorviLio
{
  /// <summary>
  /// Settings dialog: the service host, the subscription key, the engine category and an
  /// optional proxy. OK always leaves a selected engine holding the category.
  /// </summary>
  public class MTSetup : Form
  {
    public ConnectionDetails _ConnectionDetails;

    public LanguagePair LanguagePair { get; set; }

    private Label lbl_HostName;
    private TextBox hostNameTB;
    private Label lbl_SubscriptionKey;
    private TextBox subscriptionKeyTB;
    private Label lbl_Category;
    private TextBox categoryTB;
    private CheckBox proxyCB;
    private Label lbl_ProxyServer;
    private TextBox prServerTB;
    private Label lbl_PortNumber;
    private TextBox portNumberTB;
    private Button okButton;
    private Button cancelButton;

    public MTSetup()
    {
      InitializeComponent();
    }

    public ConnectionDetails GetConnectionDetails()
    {
      return _ConnectionDetails;
    }

    private void InitializeComponent()
    {
      this.lbl_HostName = new Label();
      this.hostNameTB = new TextBox();
      this.lbl_SubscriptionKey = new Label();
      this.subscriptionKeyTB = new TextBox();
      this.lbl_Category = new Label();
      this.categoryTB = new TextBox();
      this.proxyCB = new CheckBox();
      this.lbl_ProxyServer = new Label();
      this.prServerTB = new TextBox();
      this.lbl_PortNumber = new Label();
      this.portNumberTB = new TextBox();
      this.okButton = new Button();
      this.cancelButton = new Button();
      this.SuspendLayout();
      AddField(this.lbl_HostName, "Service host:", this.hostNameTB, "hostNameTB", 12, 0);
      AddField(this.lbl_SubscriptionKey, "Subscription key:", this.subscriptionKeyTB, "subscriptionKeyTB", 40, 1);
      AddField(this.lbl_Category, "Engine category:", this.categoryTB, "categoryTB", 68, 2);
      this.categoryTB.Text = "generic";
      this.proxyCB.Location = new Point(12, 98);
      this.proxyCB.Name = "proxyCB";
      this.proxyCB.Size = new Size(200, 20);
      this.proxyCB.TabIndex = 3;
      this.proxyCB.Text = "Use a proxy server";
      this.proxyCB.CheckedChanged += new EventHandler(this.proxyCB_CheckedChanged);
      AddField(this.lbl_ProxyServer, "Proxy server:", this.prServerTB, "prServerTB", 124, 4);
      AddField(this.lbl_PortNumber, "Port:", this.portNumberTB, "portNumberTB", 152, 5);
      this.prServerTB.Enabled = false;
      this.portNumberTB.Enabled = false;
      this.okButton.Location = new Point(216, 186);
      this.okButton.Name = "okButton";
      this.okButton.Size = new Size(75, 23);
      this.okButton.TabIndex = 6;
      this.okButton.Text = "OK";
      this.okButton.Click += new EventHandler(this.okButton_Click);
      this.cancelButton.DialogResult = DialogResult.Cancel;
      this.cancelButton.Location = new Point(297, 186);
      this.cancelButton.Name = "cancelButton";
      this.cancelButton.Size = new Size(75, 23);
      this.cancelButton.TabIndex = 7;
      this.cancelButton.Text = "Cancel";
      this.AcceptButton = this.okButton;
      this.CancelButton = this.cancelButton;
      this.ClientSize = new Size(384, 221);
      this.Controls.AddRange(new Control[] { this.proxyCB, this.okButton, this.cancelButton });
      this.FormBorderStyle = FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "MTSetup";
      this.StartPosition = FormStartPosition.CenterScreen;
      this.Text = "TalbeRio AI Connector Settings";
      this.Load += new EventHandler(this.MTSetup_Load);
      this.ResumeLayout(false);
    }

    /// <summary>
    /// Places a label and its text box on one row at the given top. The label sits 3 pixels lower
    /// so it lines up with the box's text, and only the box gets a tab index.
    /// </summary>
    private void AddField(Label label, string text, TextBox box, string name, int top, int tabIndex)
    {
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

    private void MTSetup_Load(object sender, EventArgs e)
    {
      hostNameTB.Text = _ConnectionDetails.HostName;
      subscriptionKeyTB.Text = _ConnectionDetails.SubscriptionKey;
      proxyCB.Checked = _ConnectionDetails.HasProxy;
      prServerTB.Text = _ConnectionDetails.ProxyServer;
      portNumberTB.Text = _ConnectionDetails.PortNumber;
      // With no saved engine, the box keeps the "generic" default set in InitializeComponent.
      if (_ConnectionDetails.SelectedEngine != null)
        categoryTB.Text = _ConnectionDetails.SelectedEngine.Category;
    }

    private void proxyCB_CheckedChanged(object sender, EventArgs e)
    {
      prServerTB.Enabled = proxyCB.Checked;
      portNumberTB.Enabled = proxyCB.Checked;
    }

    private void okButton_Click(object sender, EventArgs e)
    {
      // Example: " host/ " is stored as "host", so a path appended later, such as
      // "/api/listlanguages", starts with a single slash.
      _ConnectionDetails.HostName = hostNameTB.Text.Trim().TrimEnd('/');
      _ConnectionDetails.SubscriptionKey = subscriptionKeyTB.Text.Trim();
      _ConnectionDetails.HasProxy = proxyCB.Checked;
      // With the proxy off, server and port are stored empty, whatever the boxes still hold.
      _ConnectionDetails.ProxyServer = proxyCB.Checked ? prServerTB.Text.Trim() : "";
      _ConnectionDetails.PortNumber = proxyCB.Checked ? portNumberTB.Text.Trim() : "";
      // A new engine that holds only the category, with From and To null; the language pair of any
      // earlier engine is dropped.
      _ConnectionDetails.SelectedEngine = new TranslationEngine { Category = categoryTB.Text.Trim() };
      DialogResult = DialogResult.OK;
      Close();
    }
  }
}
