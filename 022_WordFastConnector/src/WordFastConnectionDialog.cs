/*
 * Builds a fixed connection form whose two language combo boxes are filled from the server
 * object's language list at construction. On OK it drops any earlier session on that same object
 * and opens a new one. Only the user name, password, server and port go into the connection; the
 * TM name and languages are only exposed through properties. A failed connection shows an error
 * and keeps the dialog open with ConnectedSuccess false, while success sets DialogResult to OK and
 * closes it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace WordFastConnector
{
    /// <summary>
    /// Connection dialog: the Wordfast server, port, user, password and TM, and the language pair.
    /// OK closes any previous session and opens one with these details.
    /// </summary>
    public class WordFastConnectionDialog : Form
    {
        /// <summary>
        /// One server object lives as long as the dialog, so DisconnectPrevious on a later OK acts
        /// on the session an earlier OK opened.
        /// </summary>
        private readonly WordFastServer server = new WordFastServer();
        private TextBox serverNameBox;
        private TextBox portNumberBox;
        private TextBox userNameBox;
        private TextBox passwordBox;
        private TextBox tmNameBox;
        private ComboBox sourceLangBox;
        private ComboBox targetLangBox;
        private Button okButton;
        private Button cancelButton;

        /// <summary>
        /// Text fields are trimmed on read; the password is returned exactly as typed.
        /// </summary>
        public string ServerName => serverNameBox.Text.Trim();

        public string PortNumber => portNumberBox.Text.Trim();

        public string UserName => userNameBox.Text.Trim();

        public string Password => passwordBox.Text;

        public string TmName => tmNameBox.Text.Trim();

        public string SourceLang { get => sourceLangBox.Text; set => sourceLangBox.Text = value; }

        public string TargetLang { get => targetLangBox.Text; set => targetLangBox.Text = value; }

        public bool ConnectedSuccess { get; private set; }

        public WordFastConnectionDialog()
        {
            InitializeComponent();
            foreach (string language in server.GetLangList())
            {
                sourceLangBox.Items.Add(language);
                targetLangBox.Items.Add(language);
            }
        }

        private void InitializeComponent()
        {
            this.serverNameBox = new TextBox();
            this.portNumberBox = new TextBox();
            this.userNameBox = new TextBox();
            this.passwordBox = new TextBox();
            this.tmNameBox = new TextBox();
            this.sourceLangBox = new ComboBox();
            this.targetLangBox = new ComboBox();
            this.okButton = new Button();
            this.cancelButton = new Button();
            this.SuspendLayout();
            AddField("Server:", this.serverNameBox, "serverNameBox", 12, 0);
            AddField("Port:", this.portNumberBox, "portNumberBox", 40, 1);
            AddField("User name:", this.userNameBox, "userNameBox", 68, 2);
            AddField("Password:", this.passwordBox, "passwordBox", 96, 3);
            this.passwordBox.PasswordChar = '*';
            AddField("TM:", this.tmNameBox, "tmNameBox", 124, 4);
            AddField("Source language:", this.sourceLangBox, "sourceLangBox", 152, 5);
            AddField("Target language:", this.targetLangBox, "targetLangBox", 180, 6);
            this.okButton.Location = new Point(216, 216);
            this.okButton.Name = "okButton";
            this.okButton.Size = new Size(75, 23);
            this.okButton.TabIndex = 7;
            this.okButton.Text = "OK";
            this.okButton.Click += new EventHandler(this.okButton_Click);
            this.cancelButton.DialogResult = DialogResult.Cancel;
            this.cancelButton.Location = new Point(297, 216);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new Size(75, 23);
            this.cancelButton.TabIndex = 8;
            this.cancelButton.Text = "Cancel";
            this.AcceptButton = this.okButton;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new Size(384, 251);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.cancelButton);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "WordFastConnectionDialog";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Wordfast Server Connection";
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Takes Control rather than TextBox so the combo boxes share the same label-and-box row
        /// layout.
        /// </summary>
        private void AddField(string text, Control box, string name, int top, int tabIndex)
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

        private void okButton_Click(object sender, EventArgs e)
        {
            server.DisconnectPrevious();
            ConnectedSuccess = server.CreateConnectionContext(UserName, Password, ServerName, PortNumber);
            if (!ConnectedSuccess)
            {
                MessageBox.Show("Could not connect to the Wordfast server with these details.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
