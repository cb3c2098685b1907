using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Linq;

namespace CatUtilLib
{

	/// <summary>
	/// Borderless form that lays out the cached thumbnail images.
	/// </summary>
	public class ThumbnailContainer : System.Windows.Forms.Form
	{
		#region Class Variables

		/// <summary>
		/// Layout cursor: the grid cell the next image goes into. InitializeLayoutPosition resets
		/// it before a full relayout, while AddSingleThumbnail continues from wherever it stands.
		/// </summary>
		private int _row;
		private int _col;
		private int _rows;
		private int _cols;
		private int _horizontalSpacer = 15;
		private ulong _FilterLocation;
		private System.Collections.ObjectModel.Collection<ThumbnailStruct> _Thumbs = new System.Collections.ObjectModel.Collection<ThumbnailStruct>();
		string _parentFilename;


		private thumbnailSize _thumbnailSize;
		private bool _forceSingleRow;
		private bool _forceSingleColumn;
		private bool _ImageSelected;
		private string _ImageSelectedText;
		private ulong _ImageSelectedCatalystLocation;
		private ImageControl _Selected;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		#endregion Class Variables

		#region Constructors


		public ThumbnailContainer()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			_thumbnailSize = thumbnailSize.Large;
		}

		#endregion Constructors

		#region Properties

		protected internal bool ForceSingleColumn
		{
			get { return _forceSingleColumn; }
			set 
			{
				// NB this was turned off as part of a bug fix. 
				_forceSingleColumn = false;
			}
		}

		protected internal bool ForceSingleRow
		{
			get { return _forceSingleRow; }
			set 
			{
				// NB this was turned off as part of a bug fix. 
				_forceSingleRow = false;
			}
		}

		#endregion Properties

		#region Public Methods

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

		public void CloseForm()
		{
			ClearImages();
			Close();
		}
		#endregion Public Methods

		#region Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// ThumbnailContainer
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.AutoScroll = true;
			this.BackColor = System.Drawing.Color.White;
			this.CausesValidation = false;
			this.ClientSize = new System.Drawing.Size(576, 272);
			this.Cursor = System.Windows.Forms.Cursors.Arrow;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ThumbnailContainer";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "ThumbnailContainer";
			this.ResumeLayout(false);

		}
		#endregion Designer generated code

		#region Protected Methods

		/// <summary>
		/// Relayout runs against the new size because the wrap test in SetImageControlLocation
		/// reads ClientRectangle. The scroll step is refreshed afterwards.
		/// </summary>
		protected override void OnSizeChanged(EventArgs e)
		{
			SuspendLayout();
			RepositionChildren();
			ResumeLayout(false);
			base.OnSizeChanged(e);
			SetScrollStep();
		}

		protected internal int ImageCount 
		{
			get
			{
				return _Thumbs.Count;
			}
		}

		protected internal void ShowLargeThumbs()
		{
			_thumbnailSize = thumbnailSize.Large;
			Filter();
		}
		
		protected internal void ShowSmallThumbs()
		{
			_thumbnailSize = thumbnailSize.Small;
			Filter();
		}

		protected internal bool ThumbExists(ThumbnailStruct thumb)
		{
			if (_Thumbs.Contains(thumb))
			{
				return true;
			}
			return false;
		}
		
		/// <summary>
		/// When cache is true the thumb is also kept in _Thumbs so filters and size changes can
		/// rebuild it; false only builds the control. A disposed object or out-of-memory skips the
		/// image but still returns true, and any other exception returns false. A cached thumb
		/// stays in _Thumbs even if building its control fails.
		/// </summary>
		protected internal bool AddSingleThumbnail(ThumbnailStruct thumb, bool cache)
		{
			try
			{
				if (cache)
				{
					_Thumbs.Add(thumb); 
				}

				ImageControl newPictureBox = new ImageControl(thumb.Location,thumb.Text); 
				newPictureBox.Click += new EventHandler(_pictureBox_Click);
				newPictureBox.DoubleClick += new EventHandler(_pictureBox_DoubleClick);
				newPictureBox.MouseDown += new MouseEventHandler(_pictureBox_MouseDown);

				// The image is set only when a big thumbnail exists, even in small mode. Controls
				// end up 150 by 177 for large and 70 by 97 for small.
				if(thumb.ThumbnailBig != null)
				{
					if(_thumbnailSize == thumbnailSize.Large)
					{
						newPictureBox.Image =  thumb.ThumbnailBig; 
						newPictureBox.Height = 179-2;
						newPictureBox.Width = 152-2;
					}
					else if(_thumbnailSize == thumbnailSize.Small)
					{
						newPictureBox.Image =  thumb.ThumbnailSmall; 
						newPictureBox.Height = 99 -2;
						newPictureBox.Width = 72-2;
					}
				}
				// Make the first segment availble for all views
				newPictureBox.FirstSegmentId = thumb.FirstSegmentId;
				// Placing advances the layout cursor, so images appear in the order they are
				// added.
				SetImageControlLocation(newPictureBox);
				
				
				Controls.Add(newPictureBox);
			}
			catch(ObjectDisposedException)
			{
				// Don't add the thumb nail 
			}
			catch(OutOfMemoryException)
			{
				// Don't add the thumb nail 
			}
			catch(Exception )
			{
				return false;
			}

			return true;
		}
		
		void InitializeLayoutPosition()
		{
			_col = 0;
			_row = 0;
			_cols = 0;
			_rows = 0;
		}

		/// <summary>
		/// Lays every ImageControl out again from the first cell, in Controls order. Other control
		/// types take no cell.
		/// </summary>
		protected internal void RepositionChildren()
		{
			InitializeLayoutPosition();

			foreach (object child in Controls)
			{
				ImageControl image = child as ImageControl;
				if (image != null)
				{
					SetImageControlLocation(image);
				}
			}
		}

		/// <summary>
		/// Wraps to a new row when the next column would pass the right edge. Column width is
		/// thumbnail size plus 15. For example, with a width of 165, no padding and no scroll bar,
		/// a 500-pixel client fits columns 0 to 2 (3*165+1 = 496), and the fourth starts row 1.
		/// </summary>
		void SetImageControlLocation(ImageControl image)
		{
			if (!_forceSingleRow)
			{
				int scrollBarWidth = 1;
				if (VScroll) 
				{
					scrollBarWidth = 2; // this is needed because we auto scroll...
				}

				int columnWidth = (int)_thumbnailSize + _horizontalSpacer;
				if (DockPadding.Left + columnWidth * (_col+1) + scrollBarWidth > ClientRectangle.Right)
				{
					_cols = _col;
					_col = 0;
					_row++;
				}
			}
			int x = 0; 
			if (_forceSingleColumn)
			{
				int formWidth = ClientSize.Width / 2;
				int thumbOffset = ((int)_thumbnailSize + _horizontalSpacer) / 2;
				x = formWidth - thumbOffset;

			}
			else
			{
				x = ((int)_thumbnailSize + _horizontalSpacer) * _col;

			}
			int leftOffSet = DockPadding.Left + x;
			int trueTextHeight = 25+2;
			// Each row is the thumbnail size plus 27 pixels for the caption.
			int topOffSet = DockPadding.Top + ((int)_thumbnailSize + trueTextHeight) * _row;
			// Every image sits 45 pixels right of its column origin. AutoScrollPosition is zero or
			// negative, so adding it keeps placement right while scrolled.
			int actualX = leftOffSet + this.AutoScrollPosition.X + 45;
			int actualY = topOffSet + this.AutoScrollPosition.Y;
			Point loc = new Point(actualX, actualY);
			image.Location = loc;

			if (_forceSingleColumn)
			{
				_row++;
			}
			else
			{
				_col++;
			}
	
			if (_col > _cols )
			{
				_cols = _col;
			}

			_rows = _row + 1;

		}
		#endregion Protected Methods

		#region Event Handlers

		private	void _pictureBox_Click(object sender, EventArgs e)
		{
			StoreSelection(sender as ImageControl);
		}

		private void _pictureBox_DoubleClick(object sender, EventArgs e)
		{
			StoreSelection(sender as ImageControl);
		}

		private void _pictureBox_MouseDown(object sender, MouseEventArgs e)
		{
			StoreSelection(sender as ImageControl);
		}

		/// <summary>
		/// Only one image is highlighted at a time. One click raises both MouseDown and Click, so a
		/// repeated call gives the same result.
		/// </summary>
		private void StoreSelection(ImageControl clicked)
		{
			// If we have already selected another image overwrite the data (it may have been selected but not read yet)
			if(null != _Selected)
			{
				_Selected.Selected = false;
				_Selected.BackColor = Color.White;
			}
			
			_ImageSelected = true;
			_ImageSelectedText = clicked.DialogText;
			_ImageSelectedCatalystLocation = clicked.DialogCatalystLocation;
			_Selected = clicked;
			_Selected.Selected = true;
			_Selected.BackColor = System.Drawing.ColorTranslator.FromHtml("#C8C8C8");
		}

		/// <summary>
		/// Each selection is reported once because the flag clears on read, so the caller polls.
		/// The highlight stays. Locations above int.MaxValue do not survive the cast.
		/// </summary>
		protected internal bool ImageSelected(ref int imageSelectedLocation, ref int firstSegmentId, ref string imageSelectedText)
		{
			if( _ImageSelected )
			{
				imageSelectedLocation = (int)_ImageSelectedCatalystLocation;
				imageSelectedText = _ImageSelectedText;
				firstSegmentId = _Selected.FirstSegmentId;
				_ImageSelected = false;
				_ImageSelectedCatalystLocation = 0;
				_ImageSelectedText = "";
				return true;
			}
			return false;
		}
		#endregion Event Handlers

		#region Private Methods

		private void Filter()
		{			
			FilterOnResourceLocation(_FilterLocation, _parentFilename);
			AutoScrollPosition = new Point(0,0);
			ResumeLayout(false);
		}
		/// <summary>
		/// Shows thumbs whose group location matches. A location of 0 matches by parent file
		/// instead, and 0 with a null or empty parent shows every cached thumb.
		/// </summary>
		protected internal void FilterOnResourceLocation(ulong location, string parentName)
		{
			_FilterLocation = location;
			_parentFilename = parentName;
			SuspendLayout();
			// The controls of the previous filter are disposed; their images stay with _Thumbs.
			DisposeControls();
			foreach (ThumbnailStruct thumb in _Thumbs)
			{
				// we filter on the parent if there is one. We don't let objects with the same resource type across
				// different files share thumbnails. (bug 1758) This, however could be an issue with the cursors 
				// working across .cat files
				if(thumb.ResourceTypeGroupLocation == _FilterLocation || ((_FilterLocation == 0) && (thumb.ParentFileName == parentName)) || ((_FilterLocation==0)&& (String.IsNullOrEmpty(parentName))))
				{
					// false: the thumb is already in _Thumbs and must not be cached twice.
					AddSingleThumbnail(thumb, false);
				}
			}
			RepositionChildren();
			ResumeLayout();
		}

		/// <summary>
		/// Afterwards ImageCount is 0 and filtering has nothing left to reshow.
		/// </summary>
		public void ClearImages()
		{
			SuspendLayout();
			foreach ( ThumbnailStruct thumb in _Thumbs)
			{
				thumb.Dispose();
			}
			_Thumbs.Clear();
			DisposeControls();
			ResumeLayout(false);
		}

		/// <summary>
		/// Disposes the shown controls and empties Controls. A copy is walked, because disposing a
		/// control removes it from Controls.
		/// </summary>
		void DisposeControls()
		{
			foreach(Control control in this.Controls.Cast<Control>().ToArray())
			{
				control.Dispose();
			}
			Controls.Clear();
		}

		/// <summary>
		/// Arrow scrolling moves a third of the thumbnail size; for example, a size of 150 gives 50
		/// pixels.
		/// </summary>
		void SetScrollStep() 
		{
			VerticalScroll.SmallChange = Convert.ToInt32(_thumbnailSize)/3;
		}

		#endregion Private Methods

	}
}
