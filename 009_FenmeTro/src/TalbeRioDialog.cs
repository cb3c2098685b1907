/*
 * A modal connection dialog that gathers a server address, login, TM name and TM update password,
 * hands them to the shared vConnectionObj and runs its connect step. Test and OK both copy the
 * boxes through CopyBoxesToConnection, call RunConnect, then read ConnectedSuccess and
 * ResponseCode back from the same object. Only a successful Test fills the language lists, and
 * only a successful OK closes the form. SetCleaningUp switches a mode, also pushed into
 * vConnectionObj, in which the TM update password box is enabled and must not be empty. The login
 * checkbox decides whether the user, password and TM boxes are editable and copied.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace FenmeTro
{
    public class TalbeRioDialog : System.Windows.Forms.Form
    {
        /// <summary>
        /// Cleaning-up mode, set only through SetCleaningUp; while true, Test and OK refuse to
        /// connect with an empty TM update password.
        /// </summary>
        private bool CleaningUp = false;
        /// <summary>
        /// Connection state shared by every handler: the boxes are copied in before each
        /// RunConnect, and the outcome (ConnectedSuccess, ResponseCode, languages) is read back
        /// from it. Being public, it stays readable by the caller after the dialog closes.
        /// </summary>
        public TalbeRioTMV5Protocol vConnectionObj = new TalbeRioTMV5Protocol();

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button Cancelbutton;
        private System.Windows.Forms.TabControl ConnectionTabControl;
        private System.Windows.Forms.TabPage ConnectionTabPage;
        private System.Windows.Forms.GroupBox _connectDetailsgroupBox1;
        private System.Windows.Forms.TextBox _passwordBox;
        private System.Windows.Forms.TextBox _userNameBox;
        private System.Windows.Forms.TextBox _serverNameBox;
        private System.Windows.Forms.Label lbl_Username;
        private System.Windows.Forms.Label lbl_URL;
        private System.Windows.Forms.Button _TestConnection;
        private System.Windows.Forms.Label lbl_Password;
        private System.Windows.Forms.Button _okButton;
        private System.Windows.Forms.PictureBox pictureBox_GLTMServer;
        private CheckBox _checkLogin;
        private Label lbl_TargetLanguage;
        private Label lbl_SourceLanguage;
        private ComboBox _targetComboBox;
        private ComboBox _sourceComboBox;
        private Label lbl_TM;
        private TextBox _tmBox;
        private TextBox _tmUpdatePwdBox;
        private Label lbl_TmUpdate;

        public TalbeRioDialog()
        {
            InitializeComponent();
            // Unticking disables the user, password and TM boxes through
            // checkLogin_CheckedChanged, but only if the resources left the box ticked, since
            // CheckedChanged fires on a change only. The language lists stay disabled until a
            // successful Test.
            _checkLogin.Checked = false;
            _targetComboBox.Enabled = false;
            _sourceComboBox.Enabled = false;
        }

        /// <summary>
        /// Enables the TM update password box exactly while cleaning up (no other code here touches
        /// its Enabled state) and mirrors the flag into vConnectionObj.
        /// </summary>
        public void SetCleaningUp(bool bCleaningUp)
        {
            CleaningUp = bCleaningUp;
            _tmUpdatePwdBox.Enabled = CleaningUp;
            vConnectionObj.CleaningUp = bCleaningUp;
        }

        private void _TestConnection_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Emptied first so a failed or repeated test keeps no languages from an earlier
                // connection, and each later Add lands at index 0.
                _sourceComboBox.Items.Clear();
                _targetComboBox.Items.Clear();

                // When the address check returns true, data flows the other way: the boxes are
                // overwritten from vConnectionObj and the login box is ticked.
                if (!CopyBoxesToConnection())
                {
                    // If the box was unticked, ticking raises checkLogin_CheckedChanged, which
                    // enables the user, password and TM boxes that are about to show the values
                    // taken from the connection.
                    _checkLogin.Checked = true;
                    _serverNameBox.Text = vConnectionObj.ServerName;
                    _userNameBox.Text = vConnectionObj.UserName;
                    _passwordBox.Text = vConnectionObj.Password;
                    _tmBox.Text = vConnectionObj.TmName;
                    _tmUpdatePwdBox.Text = vConnectionObj.TmUpdatePassword;
                }

                // When cleaning up, the tm update password cannot be left empty.
                if (true == CleaningUp && string.Empty == _tmUpdatePwdBox.Text)
                {
                    MessageBox.Show(Strings.msgTMUpdatePasswordMissing, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }

                // In the embedded-address case the box was just filled from vConnectionObj, so the
                // same value goes back; otherwise the typed password is sent even when the login
                // box is unticked.
                vConnectionObj.TmUpdatePassword = _tmUpdatePwdBox.Text;
                vConnectionObj.RunConnect();
                // Only the first matching branch shows a message; InvalidCredentials and any
                // unlisted code both end in the generic failure text.
                if (vConnectionObj.ConnectedSuccess)
                {
                    MessageBox.Show(Strings.msgConnected, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
                else if (vConnectionObj.ResponseCode == ErrorCodes.Lookup("TMDisabled"))
                {
                    MessageBox.Show(Strings.msgTMDisabled, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else if (vConnectionObj.ResponseCode == ErrorCodes.Lookup("InvalidCredentials"))
                {
                    MessageBox.Show(Strings.msgConnectFailed, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else if (vConnectionObj.ResponseCode == ErrorCodes.Lookup("InvalidTM")) // Check for invalid TM
                {
                    MessageBox.Show(Strings.msgInvalidTM, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else
                {
                    MessageBox.Show(Strings.msgConnectFailed, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }


                // Checked again after the modal message box, so the lists are filled only once the
                // user has dismissed it.
                if (vConnectionObj.ConnectedSuccess)
                {
                    _sourceComboBox.Enabled = true;
                    _targetComboBox.Enabled = true;
                    if (vConnectionObj.TargetLang.ToString() == "no-NO")
                    {
                        // The stored value is rewritten, so "no-NO" becomes "no" both for the
                        // CultureInfo below and for anything reading TargetLang later.
                        vConnectionObj.TargetLang = "no";
                    }
                    // Each list gets exactly one entry, the culture's display name, so
                    // SelectedIndex 0 picks it; a name CultureInfo does not know throws and ends
                    // in the catch below.
                    _sourceComboBox.Items.Add(new System.Globalization.CultureInfo(vConnectionObj.SourceLang).DisplayName);
                    _targetComboBox.Items.Add(new System.Globalization.CultureInfo(vConnectionObj.TargetLang).DisplayName);

                    _sourceComboBox.SelectedIndex = 0;
                    _targetComboBox.SelectedIndex = 0;
                }
            }
            catch (System.Exception)
            {
                // Any exception, from RunConnect, CultureInfo or elsewhere above, only clears
                // ConnectedSuccess; no message is shown and the controls keep whatever state they
                // had reached.
                vConnectionObj.ConnectedSuccess = false;
            }
        }

        /// <summary>
        /// Copies the boxes into vConnectionObj: the typed server always, the login values only
        /// while the login box is ticked (unticked, they stay as the address check cleared them).
        /// False, with nothing copied, when the address check finds the login in the typed address.
        /// </summary>
        private bool CopyBoxesToConnection()
        {
            if (vConnectionObj.IsCredentialsEmbeddedServerUrl(_serverNameBox.Text))
            {
                return false;
            }
            vConnectionObj.ServerName = _serverNameBox.Text;
            if (_checkLogin.Checked == true)
            {
                vConnectionObj.UserName = _userNameBox.Text;
                vConnectionObj.Password = _passwordBox.Text;
                vConnectionObj.TmName = _tmBox.Text;
                vConnectionObj.TmUpdatePassword = _tmUpdatePwdBox.Text;
            }
            return true;
        }

        private void _okButton_Click(object sender, System.EventArgs e)
        {
            // Checked before the copy, unlike Test, so the box's own text is judged even when the
            // address carries the login.
            if (true == CleaningUp && string.Empty == _tmUpdatePwdBox.Text)
            {
                MessageBox.Show(Strings.msgTMUpdatePasswordMissing, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }

            // The boxes are read as Test reads them, so this connects with what the dialog shows.
            CopyBoxesToConnection();
            // Set again after the copy because the copy writes it only when the address check
            // passes and the login box is ticked.
            vConnectionObj.TmUpdatePassword = _tmUpdatePwdBox.Text;
            vConnectionObj.RunConnect();
            // On failure only the generic message is shown, whatever ResponseCode holds, and the
            // dialog stays open for corrections.
            if (vConnectionObj.ConnectedSuccess)
            {
                Close();
            }
            else
            {
                MessageBox.Show(Strings.msgConnectFailed, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Cancelbutton has DialogResult.Cancel and is the form's CancelButton, so the modal dialog
        /// closes after this handler and Esc takes the same path. Clearing ConnectedSuccess makes
        /// the caller see no connection even after an earlier successful Test.
        /// </summary>
        private void Cancelbutton_Click(object sender, System.EventArgs e)
        {
            vConnectionObj.ConnectedSuccess = false;
            _serverNameBox.Text = "";
            _userNameBox.Text = "";
            _tmBox.Text = "";
            _sourceComboBox.Items.Clear();
            _targetComboBox.Items.Clear();
        }

        /// <summary>
        /// The TM update password box is left alone; its enabled state belongs to SetCleaningUp.
        /// </summary>
        private void checkLogin_CheckedChanged(object sender, EventArgs e)
        {
            if (_checkLogin.Checked == true)
            {
                _userNameBox.Enabled = true;
                _passwordBox.Enabled = true;
                _tmBox.Enabled = true;
            }
            else
            {
                _userNameBox.Enabled = false;
                _passwordBox.Enabled = false;
                _tmBox.Enabled = false;
            }
        }

        /// <summary>
        /// Selects the item matching langFromTTK and returns true only when a match was selected;
        /// otherwise it falls back to the first item when one exists and returns false. Matching
        /// goes exact text, then the text before " (", then any item containing that text.
        /// </summary>
        private bool MatchCorrectLanguage(System.Windows.Forms.ComboBox comboBox, string langFromTTK)
        {
            if (langFromTTK.Length == 0)
            {
                try
                {
                    // On an empty list setting index 0 throws ArgumentOutOfRangeException, caught
                    // just below, so empty input never fails.
                    comboBox.SelectedIndex = 0;
                    return false;
                }
                catch (System.ArgumentOutOfRangeException)
                {
                    return false;
                }
            }

            //First, try exact match.
            if (comboBox.Items.Contains(langFromTTK))
            {
                try
                {
                    comboBox.SelectedIndex = comboBox.Items.IndexOf(langFromTTK);
                    return true;
                }
                catch (System.ArgumentNullException)
                {
                    return false;
                }
            }

            string firstWord = "";
            try
            {
                int parentheses = langFromTTK.IndexOf("(");
                if (-1 != parentheses) //Found in the string
                {
                    // Cuts one character before the parenthesis, expecting a space there: "English
                    // (United States)" has "(" at 8, giving "English". A "(" at index 0 gives
                    // length -1, which throws and returns false.
                    firstWord = langFromTTK.Substring(0, parentheses - 1);
                    if (comboBox.Items.Contains(firstWord))
                    {
                        comboBox.SelectedIndex = comboBox.Items.IndexOf(firstWord);
                        return true;
                    }
                }

                //try to find an item that contains the text before the parenthesis.
                foreach (string item in comboBox.Items)
                {
                    // firstWord is still empty when there was no parenthesis, so this loop then
                    // matches nothing. Each item is cast to string by the foreach.
                    if (firstWord.Length > 0 && -1 != item.IndexOf(firstWord))
                    {
                        comboBox.SelectedIndex = comboBox.Items.IndexOf(item);
                        return true;
                    }
                }
            }
            catch (System.ArgumentOutOfRangeException)
            {
                return false;
            }
            catch (System.ArgumentNullException)
            {
                return false;
            }

            //Give up
            if (comboBox.Items.Count > 0)
                comboBox.SelectedIndex = 0;
            return false;
        }

        /// <summary>
        /// Designer components are disposed only on explicit disposal; the base Form then releases
        /// the controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls, nests them (tab control, tab page, group box), applies text and
        /// layout from the resource file by each control's name and wires the button and checkbox
        /// handlers; Enter maps to OK and Esc to Cancel.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TalbeRioDialog));
            this.Cancelbutton = new System.Windows.Forms.Button();
            this.ConnectionTabControl = new System.Windows.Forms.TabControl();
            this.ConnectionTabPage = new System.Windows.Forms.TabPage();
            this.pictureBox_GLTMServer = new System.Windows.Forms.PictureBox();
            this._connectDetailsgroupBox1 = new System.Windows.Forms.GroupBox();
            this.lbl_TmUpdate = new System.Windows.Forms.Label();
            this._tmUpdatePwdBox = new System.Windows.Forms.TextBox();
            this._tmBox = new System.Windows.Forms.TextBox();
            this.lbl_TM = new System.Windows.Forms.Label();
            this.lbl_TargetLanguage = new System.Windows.Forms.Label();
            this._checkLogin = new System.Windows.Forms.CheckBox();
            this.lbl_SourceLanguage = new System.Windows.Forms.Label();
            this._targetComboBox = new System.Windows.Forms.ComboBox();
            this._passwordBox = new System.Windows.Forms.TextBox();
            this._sourceComboBox = new System.Windows.Forms.ComboBox();
            this._userNameBox = new System.Windows.Forms.TextBox();
            this._serverNameBox = new System.Windows.Forms.TextBox();
            this.lbl_Username = new System.Windows.Forms.Label();
            this.lbl_URL = new System.Windows.Forms.Label();
            this._TestConnection = new System.Windows.Forms.Button();
            this.lbl_Password = new System.Windows.Forms.Label();
            this._okButton = new System.Windows.Forms.Button();
            this.ConnectionTabControl.SuspendLayout();
            this.ConnectionTabPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_GLTMServer)).BeginInit();
            this._connectDetailsgroupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // Cancelbutton
            // 
            resources.ApplyResources(this.Cancelbutton, "Cancelbutton");
            this.Cancelbutton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Cancelbutton.Name = "Cancelbutton";
            this.Cancelbutton.Click += new System.EventHandler(this.Cancelbutton_Click);
            // 
            // ConnectionTabControl
            // 
            resources.ApplyResources(this.ConnectionTabControl, "ConnectionTabControl");
            this.ConnectionTabControl.Controls.Add(this.ConnectionTabPage);
            this.ConnectionTabControl.Name = "ConnectionTabControl";
            this.ConnectionTabControl.SelectedIndex = 0;
            // 
            // ConnectionTabPage
            // 
            resources.ApplyResources(this.ConnectionTabPage, "ConnectionTabPage");
            this.ConnectionTabPage.Controls.Add(this.pictureBox_GLTMServer);
            this.ConnectionTabPage.Controls.Add(this._connectDetailsgroupBox1);
            this.ConnectionTabPage.Name = "ConnectionTabPage";
            // 
            // pictureBox_GLTMServer
            // 
            resources.ApplyResources(this.pictureBox_GLTMServer, "pictureBox_GLTMServer");
            this.pictureBox_GLTMServer.Name = "pictureBox_GLTMServer";
            this.pictureBox_GLTMServer.TabStop = false;
            // 
            // _connectDetailsgroupBox1
            // 
            resources.ApplyResources(this._connectDetailsgroupBox1, "_connectDetailsgroupBox1");
            this._connectDetailsgroupBox1.Controls.Add(this.lbl_TmUpdate);
            this._connectDetailsgroupBox1.Controls.Add(this._tmUpdatePwdBox);
            this._connectDetailsgroupBox1.Controls.Add(this._tmBox);
            this._connectDetailsgroupBox1.Controls.Add(this.lbl_TM);
            this._connectDetailsgroupBox1.Controls.Add(this.lbl_TargetLanguage);
            this._connectDetailsgroupBox1.Controls.Add(this._checkLogin);
            this._connectDetailsgroupBox1.Controls.Add(this.lbl_SourceLanguage);
            this._connectDetailsgroupBox1.Controls.Add(this._targetComboBox);
            this._connectDetailsgroupBox1.Controls.Add(this._passwordBox);
            this._connectDetailsgroupBox1.Controls.Add(this._sourceComboBox);
            this._connectDetailsgroupBox1.Controls.Add(this._userNameBox);
            this._connectDetailsgroupBox1.Controls.Add(this._serverNameBox);
            this._connectDetailsgroupBox1.Controls.Add(this.lbl_Username);
            this._connectDetailsgroupBox1.Controls.Add(this.lbl_URL);
            this._connectDetailsgroupBox1.Controls.Add(this._TestConnection);
            this._connectDetailsgroupBox1.Controls.Add(this.lbl_Password);
            this._connectDetailsgroupBox1.Name = "_connectDetailsgroupBox1";
            this._connectDetailsgroupBox1.TabStop = false;
            // 
            // lbl_TmUpdate
            // 
            resources.ApplyResources(this.lbl_TmUpdate, "lbl_TmUpdate");
            this.lbl_TmUpdate.Name = "lbl_TmUpdate";
            // 
            // _tmUpdatePwdBox
            // 
            resources.ApplyResources(this._tmUpdatePwdBox, "_tmUpdatePwdBox");
            this._tmUpdatePwdBox.Name = "_tmUpdatePwdBox";
            // 
            // _tmBox
            // 
            resources.ApplyResources(this._tmBox, "_tmBox");
            this._tmBox.Name = "_tmBox";
            // 
            // lbl_TM
            // 
            resources.ApplyResources(this.lbl_TM, "lbl_TM");
            this.lbl_TM.Name = "lbl_TM";
            // 
            // lbl_TargetLanguage
            // 
            resources.ApplyResources(this.lbl_TargetLanguage, "lbl_TargetLanguage");
            this.lbl_TargetLanguage.Name = "lbl_TargetLanguage";
            // 
            // _checkLogin
            // 
            resources.ApplyResources(this._checkLogin, "_checkLogin");
            this._checkLogin.Name = "_checkLogin";
            this._checkLogin.UseVisualStyleBackColor = true;
            this._checkLogin.CheckedChanged += new System.EventHandler(this.checkLogin_CheckedChanged);
            // 
            // lbl_SourceLanguage
            // 
            resources.ApplyResources(this.lbl_SourceLanguage, "lbl_SourceLanguage");
            this.lbl_SourceLanguage.Name = "lbl_SourceLanguage";
            // 
            // _targetComboBox
            // 
            resources.ApplyResources(this._targetComboBox, "_targetComboBox");
            this._targetComboBox.Name = "_targetComboBox";
            // 
            // _passwordBox
            // 
            resources.ApplyResources(this._passwordBox, "_passwordBox");
            this._passwordBox.Name = "_passwordBox";
            // 
            // _sourceComboBox
            // 
            resources.ApplyResources(this._sourceComboBox, "_sourceComboBox");
            this._sourceComboBox.Name = "_sourceComboBox";
            // 
            // _userNameBox
            // 
            resources.ApplyResources(this._userNameBox, "_userNameBox");
            this._userNameBox.Name = "_userNameBox";
            // 
            // _serverNameBox
            // 
            resources.ApplyResources(this._serverNameBox, "_serverNameBox");
            this._serverNameBox.Name = "_serverNameBox";
            // 
            // lbl_Username
            // 
            resources.ApplyResources(this.lbl_Username, "lbl_Username");
            this.lbl_Username.Name = "lbl_Username";
            // 
            // lbl_URL
            // 
            resources.ApplyResources(this.lbl_URL, "lbl_URL");
            this.lbl_URL.Name = "lbl_URL";
            // 
            // _TestConnection
            // 
            resources.ApplyResources(this._TestConnection, "_TestConnection");
            this._TestConnection.Name = "_TestConnection";
            this._TestConnection.Click += new System.EventHandler(this._TestConnection_Click);
            // 
            // lbl_Password
            // 
            resources.ApplyResources(this.lbl_Password, "lbl_Password");
            this.lbl_Password.Name = "lbl_Password";
            // 
            // _okButton
            // 
            resources.ApplyResources(this._okButton, "_okButton");
            this._okButton.Name = "_okButton";
            this._okButton.Click += new System.EventHandler(this._okButton_Click);
            // 
            // TalbeRioDialog
            // 
            this.AcceptButton = this._okButton;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.Cancelbutton;
            this.Controls.Add(this.Cancelbutton);
            this.Controls.Add(this.ConnectionTabControl);
            this.Controls.Add(this._okButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TalbeRioDialog";
            this.ShowInTaskbar = false;
            this.ConnectionTabControl.ResumeLayout(false);
            this.ConnectionTabPage.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_GLTMServer)).EndInit();
            this._connectDetailsgroupBox1.ResumeLayout(false);
            this._connectDetailsgroupBox1.PerformLayout();
            this.ResumeLayout(false);

        }
    }
}
