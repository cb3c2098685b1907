namespace ZennoVel
{
    partial class ZennoVelConfigForm
    {
        private System.ComponentModel.IContainer components = null;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ZennoVelConfigForm));
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.checkTokenButton = new System.Windows.Forms.Button();
            this.tokenErrorLabel = new System.Windows.Forms.Label();
            this.apiStatusLabel = new System.Windows.Forms.Label();
            this.loaderBox = new System.Windows.Forms.PictureBox();
            this.engineList = new System.Windows.Forms.ComboBox();
            this.apiTokenBox = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.launchShutdownButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.okButton = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.loaderBox)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.checkTokenButton);
            this.groupBox1.Controls.Add(this.tokenErrorLabel);
            this.groupBox1.Controls.Add(this.apiStatusLabel);
            this.groupBox1.Controls.Add(this.loaderBox);
            this.groupBox1.Controls.Add(this.engineList);
            this.groupBox1.Controls.Add(this.apiTokenBox);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Location = new System.Drawing.Point(5, 6);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(4);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(4);
            this.groupBox1.Size = new System.Drawing.Size(567, 149);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Enter += new System.EventHandler(this.groupBox1_Enter);
            // 
            // checkTokenButton
            // 
            this.checkTokenButton.Location = new System.Drawing.Point(444, 18);
            this.checkTokenButton.Margin = new System.Windows.Forms.Padding(4);
            this.checkTokenButton.Name = "checkTokenButton";
            this.checkTokenButton.Size = new System.Drawing.Size(120, 28);
            this.checkTokenButton.TabIndex = 11;
            this.checkTokenButton.Text = "Validate Token";
            this.checkTokenButton.UseVisualStyleBackColor = true;
            this.checkTokenButton.Click += new System.EventHandler(this.checkTokenButton_Click_1);
            // 
            // tokenErrorLabel
            // 
            this.tokenErrorLabel.AutoSize = true;
            this.tokenErrorLabel.ForeColor = System.Drawing.Color.Red;
            this.tokenErrorLabel.Location = new System.Drawing.Point(128, 49);
            this.tokenErrorLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.tokenErrorLabel.Name = "tokenErrorLabel";
            this.tokenErrorLabel.Size = new System.Drawing.Size(0, 17);
            this.tokenErrorLabel.TabIndex = 10;
            // 
            // apiStatusLabel
            // 
            this.apiStatusLabel.AutoSize = true;
            this.apiStatusLabel.Location = new System.Drawing.Point(132, 123);
            this.apiStatusLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.apiStatusLabel.Name = "apiStatusLabel";
            this.apiStatusLabel.Size = new System.Drawing.Size(31, 17);
            this.apiStatusLabel.TabIndex = 9;
            this.apiStatusLabel.Text = "N/A";
            // 
            // loaderBox
            // 
            this.loaderBox.Image = ((System.Drawing.Image)(resources.GetObject("loaderBox.Image")));
            this.loaderBox.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.loaderBox.Location = new System.Drawing.Point(533, 119);
            this.loaderBox.Margin = new System.Windows.Forms.Padding(4);
            this.loaderBox.Name = "loaderBox";
            this.loaderBox.Size = new System.Drawing.Size(24, 21);
            this.loaderBox.TabIndex = 8;
            this.loaderBox.TabStop = false;
            this.loaderBox.Visible = false;
            // 
            // engineList
            // 
            this.engineList.Enabled = false;
            this.engineList.FormattingEnabled = true;
            this.engineList.Location = new System.Drawing.Point(132, 73);
            this.engineList.Margin = new System.Windows.Forms.Padding(4);
            this.engineList.Name = "engineList";
            this.engineList.Size = new System.Drawing.Size(424, 24);
            this.engineList.TabIndex = 5;
            this.engineList.SelectedIndexChanged += new System.EventHandler(this.engineList_SelectedIndexChanged);
            // 
            // apiTokenBox
            // 
            this.apiTokenBox.Location = new System.Drawing.Point(132, 21);
            this.apiTokenBox.Margin = new System.Windows.Forms.Padding(4);
            this.apiTokenBox.Name = "apiTokenBox";
            this.apiTokenBox.Size = new System.Drawing.Size(303, 22);
            this.apiTokenBox.TabIndex = 3;
            this.apiTokenBox.TextChanged += new System.EventHandler(this.apiTokenBox_TextChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(7, 124);
            this.label3.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(73, 17);
            this.label3.TabIndex = 2;
            this.label3.Text = "API Status";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(7, 76);
            this.label2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(52, 17);
            this.label2.TabIndex = 1;
            this.label2.Text = "Engine";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(7, 25);
            this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(73, 17);
            this.label1.TabIndex = 0;
            this.label1.Text = "API Token";
            // 
            // launchShutdownButton
            // 
            this.launchShutdownButton.Enabled = false;
            this.launchShutdownButton.Location = new System.Drawing.Point(5, 162);
            this.launchShutdownButton.Margin = new System.Windows.Forms.Padding(4);
            this.launchShutdownButton.Name = "launchShutdownButton";
            this.launchShutdownButton.Size = new System.Drawing.Size(120, 28);
            this.launchShutdownButton.TabIndex = 1;
            this.launchShutdownButton.Text = "Launch API";
            this.launchShutdownButton.UseVisualStyleBackColor = true;
            this.launchShutdownButton.Click += new System.EventHandler(this.launchShutdownButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(449, 162);
            this.cancelButton.Margin = new System.Windows.Forms.Padding(4);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(120, 28);
            this.cancelButton.TabIndex = 2;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // okButton
            // 
            this.okButton.Enabled = false;
            this.okButton.Location = new System.Drawing.Point(321, 162);
            this.okButton.Margin = new System.Windows.Forms.Padding(4);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(120, 28);
            this.okButton.TabIndex = 3;
            this.okButton.Text = "OK";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // ZennoVelConfigForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(579, 192);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.launchShutdownButton);
            this.Controls.Add(this.groupBox1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ZennoVelConfigForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "WelvoTia Connector Settings";
            this.Load += new System.EventHandler(this.WelvoTiaPluginConfigForm_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.loaderBox)).EndInit();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.TextBox apiTokenBox;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.PictureBox loaderBox;
        private System.Windows.Forms.ComboBox engineList;
        private System.Windows.Forms.Button launchShutdownButton;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Label apiStatusLabel;
        private System.Windows.Forms.Label tokenErrorLabel;
        private System.Windows.Forms.Button checkTokenButton;
    }
}
