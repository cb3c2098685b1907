/*
 * Progress window with no close box, holding a label and a picture laid out from resources; the
 * renderer shows it while the external process runs and closes it afterwards.
 */
using System;
using System.Windows.Forms;

namespace CatAndroidRenderer
{
	public class Info : Form
	{
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.Label lbl_GeneratingRendering;
		public Info()
		{
			//
			// The InitializeComponent() call is required for Windows Forms designer support.
			//
			InitializeComponent();
		}
		
		void Info_Load(object sender, EventArgs e)
		{
		}
		
		
		
		void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Info));
			this.lbl_GeneratingRendering = new System.Windows.Forms.Label();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.groupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.SuspendLayout();
			// 
			// lbl_GeneratingRendering
			// 
			resources.ApplyResources(this.lbl_GeneratingRendering, "lbl_GeneratingRendering");
			this.lbl_GeneratingRendering.Name = "lbl_GeneratingRendering";
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.pictureBox1);
			this.groupBox1.Controls.Add(this.lbl_GeneratingRendering);
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			// 
			// pictureBox1
			// 
			resources.ApplyResources(this.pictureBox1, "pictureBox1");
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.TabStop = false;
			// 
			// Info
			// 
			resources.ApplyResources(this, "$this");
			this.ControlBox = false;
			this.Controls.Add(this.groupBox1);
			this.Name = "Info";
			this.ShowIcon = false;
			this.Load += new System.EventHandler(this.Info_Load_1);
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			this.ResumeLayout(false);
		}
		void Info_Load_1(object sender, EventArgs e)
		{
		}
	}
}
