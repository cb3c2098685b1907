namespace ReferenceConnector
{
    partial class TmSelect
    {
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.ImageList connectorImageList;
        private System.Windows.Forms.ListView connectorListBox;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.cancelButton = new System.Windows.Forms.Button();
            this.okButton = new System.Windows.Forms.Button();
            this.connectorListBox = new System.Windows.Forms.ListView();
            this.connectorImageList = new System.Windows.Forms.ImageList(this.components);
            this.SuspendLayout();
            // 
            // connectorListBox
            // 
            this.connectorListBox.Location = new System.Drawing.Point(12, 12);
            this.connectorListBox.MultiSelect = false;
            this.connectorListBox.Name = "connectorListBox";
            this.connectorListBox.Size = new System.Drawing.Size(300, 160);
            this.connectorListBox.SmallImageList = this.connectorImageList;
            this.connectorListBox.TabIndex = 0;
            this.connectorListBox.View = System.Windows.Forms.View.List;
            this.connectorListBox.DoubleClick += new System.EventHandler(this.okButton_Click);
            // 
            // connectorImageList
            // 
            this.connectorImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth24Bit;
            this.connectorImageList.ImageSize = new System.Drawing.Size(16, 16);
            // 
            // okButton
            // 
            this.okButton.Location = new System.Drawing.Point(156, 182);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.TabIndex = 1;
            this.okButton.Text = "OK";
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(237, 182);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 2;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // TmSelect
            // 
            this.AcceptButton = this.okButton;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(324, 217);
            this.Controls.Add(this.connectorListBox);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.cancelButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TmSelect";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Select a Reference Connector";
            this.Load += new System.EventHandler(this.TmSelect_Load);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
