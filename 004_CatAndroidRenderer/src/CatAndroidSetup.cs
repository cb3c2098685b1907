/*
 * Modal dialog for picking the screen type: six radio buttons in a group box, where a button's
 * position among them is the index the renderer uses. SetSelectedResolution is called before the
 * dialog is shown, to check the starting button and store the default. OK copies the checked
 * button's position back. Cancel closes without change, so GetSelectedResolution then returns the
 * value passed in.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using InternalEventAPIExtension;

namespace CatAndroidRenderer
{
	public class CatAndroidSetup : Form
	{
		//resolutions
		enum SelectedResolution
		{
			QVGAP = 0,
			QVGAL = 1,
			HVGAP = 2,
			HVGAL = 3,
			WVGAP = 4,
			WVGAL = 5,
		}
		
		
		int selectedRes;
		public int GetSelectedResolution()
		{
			return selectedRes;
		}
		
		
		/// <summary>
		/// Counts only radio buttons, in the box's control order, and checks the one at position
		/// selected. An out-of-range value checks none but is still returned.
		/// </summary>
		public void SetSelectedResolution(int selected)
		{
			selectedRes = selected;
			Control.ControlCollection conColl = ResGroupBox.Controls;
			int i = 0;
			for(int j = 0; j < conColl.Count; j++)
			{
				if ((conColl[j]) is RadioButton)
				{
					if (i == selectedRes)
					{
						((RadioButton)conColl[j]).Checked = true;
					} 
					i++;
				}
			}
		}
		
		private System.Windows.Forms.GroupBox ResGroupBox;
		private System.Windows.Forms.RadioButton HVGAPortraitButton;
		private System.Windows.Forms.RadioButton QVGAPortraitButton;
		private System.Windows.Forms.RadioButton QVGALandscapeButton;
		private System.Windows.Forms.RadioButton HVGALandscapeButton;
		private System.Windows.Forms.RadioButton WVGALandscapeButton;
		private System.Windows.Forms.RadioButton WVGAPortraitButton;
		private System.Windows.Forms.Button OKButton;
		private System.Windows.Forms.Button CancelButton;
		private System.Windows.Forms.Button HelpButton;
		private const string helpfile = "Catalyst.chm";
		
		public CatAndroidSetup()
		{
			//
			// The InitializeComponent() call is required for Windows Forms designer support.
			//
			InitializeComponent();
		}
		
		/// <summary>
		/// Takes the checked button's position as the new value; if none is checked, the earlier
		/// value stays.
		/// </summary>
		void OkButton_Click(object sender, EventArgs e)
		{
			Control.ControlCollection conColl = ResGroupBox.Controls;
			int i = 0;
			for(int j = 0; j < conColl.Count; j++)
			{
				if ((conColl[j]) is RadioButton)
				{
					if (((RadioButton)conColl[j]).Checked)
					{
						selectedRes = j;
					}
					i++;
				}
			}
			this.Close();
		}
		void CancelButton_Click(object sender, EventArgs e)
		{
			this.Close();
		}
		/// <summary>
		/// This method is required for Windows Forms designer support.
		/// Do not change the method contents inside the source code editor. The Forms designer might
		/// not be able to load this method if it was changed manually.
		/// </summary>
		private void InitializeComponent() {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CatAndroidSetup));
			this.ResGroupBox = new System.Windows.Forms.GroupBox();
			this.QVGAPortraitButton = new System.Windows.Forms.RadioButton();
			this.QVGALandscapeButton = new System.Windows.Forms.RadioButton();
			this.HVGAPortraitButton = new System.Windows.Forms.RadioButton();
			this.HVGALandscapeButton = new System.Windows.Forms.RadioButton();
			this.WVGAPortraitButton = new System.Windows.Forms.RadioButton();
			this.WVGALandscapeButton = new System.Windows.Forms.RadioButton();
			this.OKButton = new System.Windows.Forms.Button();
			this.CancelButton = new System.Windows.Forms.Button();
			this.HelpButton = new System.Windows.Forms.Button();
			
			this.ResGroupBox.SuspendLayout();
			this.SuspendLayout();
			// 
			// ResGroupBox
			// 
			resources.ApplyResources(this.ResGroupBox, "ResGroupBox");
			this.ResGroupBox.Controls.Add(this.QVGAPortraitButton);
			this.ResGroupBox.Controls.Add(this.QVGALandscapeButton);
			this.ResGroupBox.Controls.Add(this.HVGAPortraitButton);
			this.ResGroupBox.Controls.Add(this.HVGALandscapeButton);
			this.ResGroupBox.Controls.Add(this.WVGAPortraitButton);
			this.ResGroupBox.Controls.Add(this.WVGALandscapeButton);
			this.ResGroupBox.Name = "ResGroupBox";
			this.ResGroupBox.TabStop = false;
			// 
			// QVGAPortraitButton
			// 
			resources.ApplyResources(this.QVGAPortraitButton, "QVGAPortraitButton");
			this.QVGAPortraitButton.Name = "QVGAPortraitButton";
			this.QVGAPortraitButton.TabStop = true;
			this.QVGAPortraitButton.UseVisualStyleBackColor = true;
			// 
			// QVGALandscapeButton
			// 
			resources.ApplyResources(this.QVGALandscapeButton, "QVGALandscapeButton");
			this.QVGALandscapeButton.Name = "QVGALandscapeButton";
			this.QVGALandscapeButton.TabStop = true;
			this.QVGALandscapeButton.UseVisualStyleBackColor = true;
			// 
			// HVGAPortraitButton
			// 
			resources.ApplyResources(this.HVGAPortraitButton, "HVGAPortraitButton");
			this.HVGAPortraitButton.Name = "HVGAPortraitButton";
			this.HVGAPortraitButton.TabStop = true;
			this.HVGAPortraitButton.UseVisualStyleBackColor = true;
			// 
			// HVGALandscapeButton
			// 
			resources.ApplyResources(this.HVGALandscapeButton, "HVGALandscapeButton");
			this.HVGALandscapeButton.Name = "HVGALandscapeButton";
			this.HVGALandscapeButton.TabStop = true;
			this.HVGALandscapeButton.UseVisualStyleBackColor = true;
			// 
			// WVGAPortraitButton
			// 
			resources.ApplyResources(this.WVGAPortraitButton, "WVGAPortraitButton");
			this.WVGAPortraitButton.Name = "WVGAPortraitButton";
			this.WVGAPortraitButton.TabStop = true;
			this.WVGAPortraitButton.UseVisualStyleBackColor = true;
			// 
			// WVGALandscapeButton
			// 
			resources.ApplyResources(this.WVGALandscapeButton, "WVGALandscapeButton");
			this.WVGALandscapeButton.Name = "WVGALandscapeButton";
			this.WVGALandscapeButton.TabStop = true;
			this.WVGALandscapeButton.UseVisualStyleBackColor = true;
			// 
			// OKButton
			// 
			resources.ApplyResources(this.OKButton, "OKButton");
			this.OKButton.Name = "OKButton";
			this.OKButton.UseVisualStyleBackColor = true;
			this.OKButton.Click += new System.EventHandler(this.OkButton_Click);
			// 
			// CancelButton
			// 
			this.CancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			resources.ApplyResources(this.CancelButton, "CancelButton");
			this.CancelButton.Name = "CancelButton";
			this.CancelButton.UseVisualStyleBackColor = true;
			this.CancelButton.Click += new System.EventHandler(this.CancelButton_Click);
			// 
			// HelpButton
			// 
			resources.ApplyResources(this.HelpButton, "HelpButton");
			this.HelpButton.Name = "HelpButton";
			this.HelpButton.UseVisualStyleBackColor = true;
			this.HelpButton.Click += new System.EventHandler(this.HelpButton_Click);
			// 
			// CatAndroidSetup
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.ControlBox = false;
			this.Controls.Add(this.HelpButton);
			this.Controls.Add(this.CancelButton);
			this.Controls.Add(this.OKButton);
			this.Controls.Add(this.ResGroupBox);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Name = "CatAndroidSetup";
			this.ShowInTaskbar = false;
			this.Load += new System.EventHandler(this.CatAndroidSetup_Load);
			this.ResGroupBox.ResumeLayout(false);
			this.ResGroupBox.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		void CatAndroidSetup_Load(object sender, EventArgs e)
		{
		}
		
		/// <summary>
		/// Opens the help file at a fixed topic, with the button as the parent.
		/// </summary>
		void HelpButton_Click(object sender, System.EventArgs e)
		{
			System.Windows.Forms.Help.ShowHelp(HelpButton, helpfile, HelpNavigator.TopicId, "33469");
		}
	}
}
