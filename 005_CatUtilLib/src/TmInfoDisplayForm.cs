/*
 * Builds a dialog that lists translation memory files in a tree, one parent node per file and one
 * child node per source and target language pair. The constructor keeps the collection it was
 * given, loads the tree icons from the assembly's image resources and fills the tree. The OK
 * button closes the dialog with an OK result. The Help button opens a help topic and records that
 * it was used in HelpClicked.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Resources;
using System.Reflection;
using System.Collections.ObjectModel;

namespace CatUtilLib
{
	/// <summary>
	/// Shows the translation memory files and their language pairs.
	/// </summary>
	public class TmInfoDisplayForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Panel ButtonHolderPanel;
		private System.Windows.Forms.Button Ok_Button;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
		private  System.Windows.Forms.TreeView TmInfoDataTreeView;
		private System.Windows.Forms.DataGridView TmInfoDataGridView;
		private System.Windows.Forms.Button Help_Button;
		private const string helpfile = "Catalyst.chm";
		private bool _HelpClicked;
		private System.Windows.Forms.DataGridViewTextBoxColumn TM;
		private System.Windows.Forms.DataGridViewTextBoxColumn SourceLanguageCol;
		private System.Windows.Forms.DataGridViewTextBoxColumn TargetLanguageCol;

		/// <summary>
		/// Refers to the collection passed to the constructor, not to a copy of it.
		/// </summary>
		Collection<TmLanguagePairShared> _glossWordPairListToEdit;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		#region Properties

		public bool HelpClicked
		{
			get { return _HelpClicked; }
			set { _HelpClicked = value; }
		}
		#endregion

		public TmInfoDisplayForm(Collection<TmLanguagePairShared> tmLanguagePairShared)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		
			ResourceManager resourceManager = new ResourceManager("CatUtilLib.ImageResources", this.GetType().Assembly);
			// If any icon fails to load, this is null and the tree shows its nodes without icons.
			System.Windows.Forms.ImageList imageList = LoadIconsForTree( resourceManager );
			this.TmInfoDataTreeView.ImageList = imageList;
			this.TmInfoDataTreeView.ImageIndex = -1;
			this.TmInfoDataTreeView.SelectedImageIndex = -1;

			// Cache the data
			_glossWordPairListToEdit = tmLanguagePairShared;

			// Put the data into the tree ctrl
			string currentFile = "";
			System.Windows.Forms.TreeNode currentNode = null;
			foreach(TmLanguagePairShared thisTmInfo in tmLanguagePairShared)
			{
				if(currentFile != thisTmInfo._File || string.IsNullOrEmpty(currentFile))
				{
					currentFile = thisTmInfo._File;
					int iconIndex = -1; 
					iconIndex = GetIconIndex(currentFile, iconIndex);

					currentNode = new TreeNode(currentFile, iconIndex, iconIndex);
					TmInfoDataTreeView.Nodes.Add(currentNode);
					currentNode.Expand();
				}
				// The child node's label is the source and the target joined by two spaces.
				currentNode.Nodes.Add(new TreeNode(thisTmInfo._Source+"  "+thisTmInfo._Target, 4, 4));
			}
		}

		/// <summary>
		/// Checks the extension without regard to case and returns the icon's index in the order
		/// LoadIconsForTree adds them. For example, "Memo.TMX" gives 3. Any other extension returns
		/// iconIndex unchanged, which is -1 from the constructor.
		/// </summary>
		private static int GetIconIndex(string currentFile, int iconIndex)
		{
			if(currentFile.ToLower().EndsWith(".tm")) iconIndex = 0;
			else if(currentFile.ToLower().EndsWith(".ttk")) iconIndex = 1;
			else if(currentFile.ToLower().EndsWith(".ppf")) iconIndex = 2;
			else if(currentFile.ToLower().EndsWith(".tmx")) iconIndex = 3;
			return iconIndex;
		}

		/// <summary>
		/// Get the icons from whatever dll they live in
		/// </summary>
		/// <param name="resMan"></param>
		/// <returns></returns>
		private System.Windows.Forms.ImageList LoadIconsForTree (ResourceManager resMan)
		{
			// A failed lookup or cast for any one of the four icons drops the whole list and
			// returns null.
			try
			{
				System.Windows.Forms.ImageList myImageList = new System.Windows.Forms.ImageList();
				Icon icon = (Icon)resMan.GetObject("TMFile");
				myImageList.Images.Add(icon);

				icon = (Icon)resMan.GetObject("VortexVista");
				myImageList.Images.Add(icon);

				icon = (Icon)resMan.GetObject("WordsmithVista");
				myImageList.Images.Add(icon);

				icon = (Icon)resMan.GetObject("chm");
				myImageList.Images.Add(icon);

				return myImageList;
			}
			catch
			{
				return null;
			}

		}
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}


		private void button1_Click(object sender, System.EventArgs e)
		{
			// Setting DialogResult lets a caller of ShowDialog receive OK.
			DialogResult=DialogResult.OK;
			Close(); 
		}

		private void OnButtonPanelResize(object sender, System.EventArgs e)
		{
			Control parent = (Control)sender;

			const int RIGHT_MARGIN = 10;
			const int INTER_BUTTON_GAP = 10;

			// Help_Button goes at the right edge and Ok_Button to its left. For example, with a
			// 300 wide panel and 75 wide buttons, right = 300 - 10 - 75 = 215 and left = 215 - 10
			// - 75 = 130.
			int right = parent.Size.Width - RIGHT_MARGIN - Ok_Button.Width;
			int left = right - INTER_BUTTON_GAP - Help_Button.Width;

			Ok_Button.Location = new System.Drawing.Point(left, Ok_Button.Location.Y);
			Help_Button.Location = new System.Drawing.Point(right, Help_Button.Location.Y);
		}

		private void Help_Button_Click(object sender, System.EventArgs e)
		{
			// Set before the help opens, so the caller can read HelpClicked after the dialog
			// closes.
			_HelpClicked = true;

			Help.ShowHelp(Help_Button, 
						  helpfile, 
						  HelpNavigator.TopicId, 
						  "3341"); 

		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TmInfoDisplayForm));
			this.panel1 = new System.Windows.Forms.Panel();
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this.TmInfoDataTreeView = new System.Windows.Forms.TreeView();
			this.TmInfoDataGridView = new System.Windows.Forms.DataGridView();
			this.TM = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.SourceLanguageCol = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.TargetLanguageCol = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.ButtonHolderPanel = new System.Windows.Forms.Panel();
			this.Help_Button = new System.Windows.Forms.Button();
			this.Ok_Button = new System.Windows.Forms.Button();
			this.panel1.SuspendLayout();
			this.tableLayoutPanel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.TmInfoDataGridView)).BeginInit();
			this.ButtonHolderPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// panel1
			// 
			resources.ApplyResources(this.panel1, "panel1");
			this.panel1.BackColor = System.Drawing.SystemColors.ButtonFace;
			this.panel1.Controls.Add(this.tableLayoutPanel1);
			this.panel1.Controls.Add(this.TmInfoDataGridView);
			this.panel1.Controls.Add(this.ButtonHolderPanel);
			this.panel1.Name = "panel1";
			// 
			// tableLayoutPanel1
			// 
			this.tableLayoutPanel1.BackColor = System.Drawing.SystemColors.ButtonFace;
			resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
			this.tableLayoutPanel1.Controls.Add(this.TmInfoDataTreeView, 0, 0);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			// 
			// TmInfoDataTreeView
			// 
			resources.ApplyResources(this.TmInfoDataTreeView, "TmInfoDataTreeView");
			this.TmInfoDataTreeView.ForeColor = System.Drawing.Color.RoyalBlue;
			this.TmInfoDataTreeView.Name = "TmInfoDataTreeView";
			// 
			// TmInfoDataGridView
			// 
			this.TmInfoDataGridView.AllowUserToAddRows = false;
			this.TmInfoDataGridView.AllowUserToDeleteRows = false;
			this.TmInfoDataGridView.AllowUserToOrderColumns = true;
			this.TmInfoDataGridView.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.DisplayedHeaders;
			this.TmInfoDataGridView.BackgroundColor = System.Drawing.Color.White;
			this.TmInfoDataGridView.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.TmInfoDataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.TmInfoDataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.TM,
            this.SourceLanguageCol,
            this.TargetLanguageCol});
			this.TmInfoDataGridView.GridColor = System.Drawing.SystemColors.ButtonFace;
			resources.ApplyResources(this.TmInfoDataGridView, "TmInfoDataGridView");
			this.TmInfoDataGridView.Name = "TmInfoDataGridView";
			this.TmInfoDataGridView.ReadOnly = true;
			this.TmInfoDataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
			// 
			// TM
			// 
			this.TM.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			resources.ApplyResources(this.TM, "TM");
			this.TM.Name = "TM";
			this.TM.ReadOnly = true;
			this.TM.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
			// 
			// SourceLanguageCol
			// 
			this.SourceLanguageCol.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			this.SourceLanguageCol.FillWeight = 66F;
			resources.ApplyResources(this.SourceLanguageCol, "SourceLanguageCol");
			this.SourceLanguageCol.Name = "SourceLanguageCol";
			this.SourceLanguageCol.ReadOnly = true;
			this.SourceLanguageCol.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			// 
			// TargetLanguageCol
			// 
			this.TargetLanguageCol.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			this.TargetLanguageCol.FillWeight = 66F;
			resources.ApplyResources(this.TargetLanguageCol, "TargetLanguageCol");
			this.TargetLanguageCol.Name = "TargetLanguageCol";
			this.TargetLanguageCol.ReadOnly = true;
			this.TargetLanguageCol.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			// 
			// ButtonHolderPanel
			// 
			this.ButtonHolderPanel.BackColor = System.Drawing.SystemColors.ButtonFace;
			this.ButtonHolderPanel.Controls.Add(this.Help_Button);
			this.ButtonHolderPanel.Controls.Add(this.Ok_Button);
			resources.ApplyResources(this.ButtonHolderPanel, "ButtonHolderPanel");
			this.ButtonHolderPanel.Name = "ButtonHolderPanel";
			// 
			// Help_Button
			// 
			resources.ApplyResources(this.Help_Button, "Help_Button");
			this.Help_Button.Name = "Help_Button";
			this.Help_Button.UseVisualStyleBackColor = true;
			this.Help_Button.Click += new System.EventHandler(this.Help_Button_Click);
			// 
			// Ok_Button
			// 
			resources.ApplyResources(this.Ok_Button, "Ok_Button");
			this.Ok_Button.Name = "Ok_Button";
			this.Ok_Button.UseVisualStyleBackColor = true;
			this.Ok_Button.Click += new System.EventHandler(this.button1_Click);
			// 
			// TmInfoDisplayForm
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.White;
			this.Controls.Add(this.panel1);
			this.MinimizeBox = false;
			this.Name = "TmInfoDisplayForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.panel1.ResumeLayout(false);
			this.tableLayoutPanel1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.TmInfoDataGridView)).EndInit();
			this.ButtonHolderPanel.ResumeLayout(false);
			this.ButtonHolderPanel.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
