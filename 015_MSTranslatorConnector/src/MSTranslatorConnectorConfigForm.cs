/*
 * Collects a client ID, a client secret and an optional category in a fixed-size dialog. The
 * caller reads the trimmed values through the three properties once the dialog returns OK.
 * InitializeComponent builds the controls and lays out each label and box pair through AddField.
 * okButton_Click checks the ID and then the secret before it closes the dialog with OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using ReferenceConnector;

namespace MSTranslatorConnector
{
    /// <summary>
    /// Settings dialog: the client ID, the client secret (the subscription key) and an optional
    /// category. OK refuses an empty ID or secret.
    /// </summary>
    public class MSTranslatorConnectorConfigForm : Form
    {
        private Label clientIDLabel;
        private TextBox clientIDBox;
        private Label clientSecretLabel;
        private TextBox clientSecretBox;
        private Label categoryLabel;
        private TextBox categoryBox;
        private Button okButton;
        private Button cancelButton;

        /// <summary>
        /// The text is trimmed on every read, so a box holding only spaces counts as empty when
        /// okButton_Click checks it.
        /// </summary>
        public string ClientID => clientIDBox.Text.Trim();

        public string ClientSecret => clientSecretBox.Text.Trim();

        public string Category => categoryBox.Text.Trim();

        public MSTranslatorConnectorConfigForm(ReferenceConnectorTransactionStorage transStorage)
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.clientIDLabel = new Label();
            this.clientIDBox = new TextBox();
            this.clientSecretLabel = new Label();
            this.clientSecretBox = new TextBox();
            this.categoryLabel = new Label();
            this.categoryBox = new TextBox();
            this.okButton = new Button();
            this.cancelButton = new Button();
            this.SuspendLayout();
            AddField(this.clientIDLabel, "Client ID:", this.clientIDBox, "clientIDBox", 12, 0);
            AddField(this.clientSecretLabel, "Client secret:", this.clientSecretBox, "clientSecretBox", 40, 1);
            AddField(this.categoryLabel, "Category:", this.categoryBox, "categoryBox", 68, 2);
            this.clientSecretBox.PasswordChar = '*';
            this.okButton.Location = new Point(216, 104);
            this.okButton.Name = "okButton";
            this.okButton.Size = new Size(75, 23);
            this.okButton.TabIndex = 3;
            this.okButton.Text = "OK";
            this.okButton.Click += new EventHandler(this.okButton_Click);
            this.cancelButton.DialogResult = DialogResult.Cancel;
            this.cancelButton.Location = new Point(297, 104);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new Size(75, 23);
            this.cancelButton.TabIndex = 4;
            this.cancelButton.Text = "Cancel";
            this.AcceptButton = this.okButton;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new Size(384, 139);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.cancelButton);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MSTranslatorConnectorConfigForm";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = MSTranslatorConnectorResources.pluginName;
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Places a label and its box on one row. The label sits 3 pixels lower than the box so its
        /// text lines up, e.g. top 40 puts the box at y 40 and the label at y 43. Both controls are
        /// added to the form here, so InitializeComponent adds only the buttons itself.
        /// </summary>
        private void AddField(Label label, string text, TextBox box, string name, int top, int tabIndex)
        {
            label.Location = new Point(12, top + 3);
            label.Size = new Size(100, 15);
            label.Text = text;
            box.Location = new Point(115, top);
            box.Name = name;
            box.Size = new Size(257, 20);
            box.TabIndex = tabIndex;
            this.Controls.Add(label);
            this.Controls.Add(box);
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            // The ID is checked first, so when both boxes are empty only the missing-ID message
            // shows.
            string missing = ClientID.Length == 0 ? MSTranslatorConnectorResources.missingClientID
                : ClientSecret.Length == 0 ? MSTranslatorConnectorResources.missingClientSecret : null;
            if (missing != null)
            {
                MessageBox.Show(missing, MSTranslatorConnectorResources.pluginName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // The result is set only here, after both checks pass. Because okButton has no
            // DialogResult of its own, the early return leaves the dialog open for correction.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }
    }
}
