using System;
using System.Windows.Forms;
using System.Resources;
using System.Runtime.InteropServices;

namespace CatUtilLib
{
	/// <summary>
	/// COM-visible access to the thumbnail form and the progress form.
	/// </summary>
	[ComVisible(true)]
	public class ThumbnailsInterface : IThumbnailsInterface, IDisposable
	{
		#region Constructors
		/// <summary>
		/// COM entry point. An unhandled exception on the UI thread or anywhere in the app domain
		/// latches _SeriousIssue. After that, every method returns at once with a fixed result
		/// instead of touching the forms.
		/// </summary>
		public ThumbnailsInterface()
		{
			// Handle thread exceptions
			Application.ThreadException += new System.Threading.ThreadExceptionEventHandler(this.Application_ThreadException);
			AppDomain myDomain = AppDomain.CurrentDomain;
			myDomain.UnhandledException += new UnhandledExceptionEventHandler(this.CurrentDomain_UnhandledException);
		}

		void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
		{
			_SeriousIssue = true;		
		}

		void Application_ThreadException(object sender, System.Threading.ThreadExceptionEventArgs e)
		{
			_SeriousIssue = true;					
		}
		#endregion Constructors

		#region Public Methods

		/// <summary>
		/// Asks whether a progress bar thread has been created
		/// </summary>
		/// <returns>Whether the progress form exists</returns>
		public bool ProgressCreated(ref IntPtr progressHandle)
		{
			if (_SeriousIssue)
			{
				return false;
			}


			// _ProgressForm is assigned on the progress thread, so this stays false until that
			// thread has constructed the form.
			if (null != _ProgressForm)
			{
				progressHandle = _ProgressForm.Handle;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Creates a progress bar thread.  Only one is required for any number of ealbums.
		/// </summary>
		/// <returns>Success or Failure</returns>
		protected internal bool CreateProgress()
		{
			if(_SeriousIssue)
			{
				return false; 
			}

			try
			{
				// Each call starts a further thread. ShowDialog keeps it running until its form
				// closes, and the newest form replaces _ProgressForm.
				_progressThread = new System.Threading.Thread (new System.Threading.ThreadStart (ShowProgressForm));
				_progressThread.Start();
			}
			catch
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Shows a hourglass Progress Dialog. Use for operations that excede 2000ms
		/// </summary>
		private void ShowProgressForm()
		{
			// Create a new instance of the form.
			try
			{
				_ProgressForm = new ProgressForm();
				_ProgressForm.SetupProgressbar(2000);	// Display for at least 2s
				_ProgressForm.ShowDialog();
			}
			catch
			{
			}
		}

		/// <summary>
		/// Creates a form to display images in
		/// </summary>
		/// <returns>success or failure</returns>
		public bool CreateForm(ref IntPtr windowHandle)
		{
			if(_SeriousIssue)
			{
				return false;
			}
			try
			{

				// One form is created and reused for the object's lifetime. Reading Handle forces
				// the window to exist so the caller gets a usable handle.
				if ( null == _ThumbnailForm )
				{
					// Create a new instance of the form.
					_ThumbnailForm =  new ThumbnailContainer();
					windowHandle = _ThumbnailForm.Handle;
				}
				else
				{
					windowHandle = _ThumbnailForm.Handle;
				}
			}
			catch
			{
				return false;
			}

			return true;

		}

		/// <summary>
		/// Hide the icon form
		/// </summary>
		/// <returns></returns>
		public void HideForm()
		{
			if(_SeriousIssue)
			{
				return; 
			}

			_ThumbnailForm.Visible=false;
		}
		
		/// <summary>
		/// Hide and release the form.
		/// </summary>
		public void CloseForm()
		{
			if(_SeriousIssue)
			{
				return; 
			}

			_ThumbnailForm.CloseForm();
		}

		/// <summary>
		/// Set the number of icons in the currently captured album.
		/// </summary>
		/// <param name="imageCount"></param>
		public void SetImageCount(int imageCount)
		{
			if(_SeriousIssue)
			{
				return; 
			}

			_imageCount = imageCount;
		}

		/// <summary>
		/// Provides a means of querying the number of images currently held by tthe form
		/// </summary>
		/// <returns>image count as an integer</returns>
		public void GetImageCount(ref int imageCount)
		{
			if(_SeriousIssue)
			{
				return; 
			}

			imageCount = _ThumbnailForm.ImageCount;
		}

		/// <summary>
		/// Deletes any cached images in the form set
		/// </summary>
		public void ClearImagesFromForm()
		{
			if(_SeriousIssue)
			{
				return; 
			}

			_ThumbnailForm.ClearImages();
			_imageCount = 0; 
		}

		/// <summary>
		/// Provides an index into the cache store to determine whether an item is already loaded so that the
		/// call to PutThumbnail can be avoided.
		/// </summary>
		/// <param name="location">The is the unique object id.</param>
		/// <param name="imageText"></param>
		/// <param name="category">eg album, mannequin, headshot; this is used to filter the images</param>
		/// <param name="parentFilename">The .cat from which this image came</param>
		/// <param name="nFirstSegmentId">A character in the the image is always in the first []</param>
		/// <returns></returns>
		public bool ThumbAlreadyCached( ulong location, string imageText, string category, string parentFilename, int nFirstSegmentId)
		{
			if(_SeriousIssue)
			{
				// Answering true makes the caller skip CacheImage once this object is unusable.
				return true;
			}

			
			// The probe carries group location 0 and no images, so whether it matches depends on
			// how ThumbnailStruct compares instances. It is disposed on exit.
			using (ThumbnailStruct newImage = new ThumbnailStruct( imageText,location,0,category,parentFilename,nFirstSegmentId))
			{
				return _ThumbnailForm.ThumbExists(newImage);
			}
		}


		/// <summary>
		/// Stops painting of the thumbnails container until the image array has been fully populated
		/// </summary>
		public void PreCacheImages()
		{
			if(_SeriousIssue)
			{
				return; 
			}

			// Suspend layout of the controls 
			_ThumbnailForm.SuspendLayout();
		}

		/// <summary>
		/// Tells the thumbnail container to recalculate layout and continue painting
		/// </summary>
		public void  PostCacheImages()
		{
			if(_SeriousIssue)
			{
				return; 
			}

			// Pairs with PreCacheImages. Every image gets its cell recomputed before layout
			// resumes and the form repaints.
			_ThumbnailForm.RepositionChildren();
			_ThumbnailForm.ResumeLayout(true); 
			
		}

		/// <summary>
		/// Caches a JPB image in the container form - if failure is returned then no image should be painted to the album
		/// </summary>
		/// <param name="image">A byte array containing the JPG image</param>
		/// <param name="resourceLocation">The unique object id (possibly a link &amp; possibly also a makeover)</param>
		/// <param name="resourceTypeGroupLocation">The type of object eg Mannequin/Eyewear/Makeover</param>
		/// <param name="imageText">The country name is already parsed out of the string</param>
		/// <param name="category">Used to filter the displayed images in the album dialog</param>
		/// <param name="parentFilename">The .cat from which this image came</param>
		/// <param name="nFirstSegmentId">A character in the the image is always in the first []</param>
		/// <returns>Success or Failure</returns>
		public bool CacheImage(byte[] image, ulong resourceLocation, ulong resourceTypeGroupLocation,  string imageText, string category, string parentFilename, int nFirstSegmentId)
		{
			try
			{
				if(_SeriousIssue)
				{
					return false;
				}
				// Cursor images are never cached, and false tells the caller not to paint one.
				if ( category == "Cursor")
				{
					return false;
				}
				
				using (System.IO.MemoryStream imageStream = new System.IO.MemoryStream ( image ))
				{
					ThumbnailStruct newImage = new ThumbnailStruct( imageText,resourceLocation,resourceTypeGroupLocation,category, parentFilename,nFirstSegmentId);
					// Both thumbnails are read from the same stream.
					newImage.ThumbnailBig = ThumbnailStruct.CreateThumb(imageStream, 150);
					newImage.ThumbnailSmall =  ThumbnailStruct.CreateThumb(imageStream, 70);

					// Without a big thumbnail the image is neither cached nor shown, and false
					// tells the caller so.
					if(null != newImage.ThumbnailBig)
					{
						_ThumbnailForm.AddSingleThumbnail( newImage,true);
					}
					else
					{
						return false;
					}
				}
			}
			catch ( Exception )
			{
				return false; 
			}

			return true;
		}

		/// <summary>
		/// Enquires if the user clics on one of the thumbnails or has double clicked for selection
		/// </summary>
		/// <param name="imageSelectedLocation">Returns the unique resource location id</param>
		/// <param name="firstSegmentId">Used to set the mouse pointer location</param>
		/// <returns></returns>
		public bool ImageClickedByUser( ref int imageSelectedLocation, ref int firstSegmentId, ref string imageSelectedText )
		{
			if(_SeriousIssue)
			{
				return false;
			}
			// Each pick is reported once, after which this returns false until the user picks
			// again.
			return _ThumbnailForm.ImageSelected( ref imageSelectedLocation, ref firstSegmentId, ref imageSelectedText);
		}

		/// <summary>
		/// Buttons, samples and headshots don't have segments and so need all images forceed to a single column,
		/// used for EyeColors &amp; RightMouseButton
		/// </summary>
		/// <param name="force">whether to use single column layout code</param>
		/// <returns>whether currently in single column force mode</returns>
		public bool ForceSingleColumn(bool force)
		{
			if(_SeriousIssue)
			{
				return false; 
			}

			bool oldForce = _ThumbnailForm.ForceSingleColumn;
			_ThumbnailForm.ForceSingleColumn=force;
			return oldForce; 
		}

		/// <summary>
		/// Does nothing
		/// </summary>
		/// <param name="resourceType"></param>
		public void FilterOnResourceType ( string resourceType )
		{
			return;  
		}

		/// <summary>
		/// Filters the  combined albums to match a given type e.g. Mannequin
		/// </summary>
		/// <param name="resourceLocation">The resource group type id e.g. Mannequin</param>
		/// <param name="parentFilename"></param>
		public void FilterOnResourceLocation (ulong resourceLocation, string parentFilename )
		{
			if(_SeriousIssue)
			{
				return; 
			}

			// A location of 0 filters by parentFilename instead, and 0 with an empty
			// parentFilename shows every cached image.
			_ThumbnailForm.FilterOnResourceLocation(resourceLocation, parentFilename);
		}

		/// <summary>
		/// Make all the cached images in the container the same size = 150x177
		/// </summary>
		public void ShowLargeThumbs()
		{
			if(_SeriousIssue)
			{
				return; 
			}

			_ThumbnailForm.ShowLargeThumbs();
		}

		/// <summary>
		/// Make all the cached images in the container the same size = 70x97
		/// </summary>
		public void ShowSmallThumbs()
		{
			if(_SeriousIssue)
			{
				return; 
			}

			_ThumbnailForm.ShowSmallThumbs();
		}

		#endregion Public Methods

		#region Protected Methods
		/// <summary>
		/// Clean up any resources currently in use.
		/// </summary>
		/// <param name="disposing"></param>
		protected virtual void Dispose( bool disposing )
		{
			if ( disposing )
			{
				if (_ThumbnailForm != null)
				{
					_ThumbnailForm.Dispose();
				}
				if (_ProgressForm != null)
				{
					// The form belongs to the progress thread, so it is disposed there.
					if (_ProgressForm.InvokeRequired)
						_ProgressForm.Invoke(new MethodInvoker(_ProgressForm.Dispose));
					else
						_ProgressForm.Dispose();
				}
				Application.ThreadException -= this.Application_ThreadException;
				AppDomain.CurrentDomain.UnhandledException -= this.CurrentDomain_UnhandledException;
			}
		}
		/// <summary>
		/// Clean up any resources currently in use.
		/// </summary>
		public void Dispose()
		{
			Dispose( true );
			GC.SuppressFinalize( this );
		}
		#endregion Protected Methods

		#region Class Variables
		/// <summary>
		/// Set by either exception handler and never reset.
		/// </summary>
		bool _SeriousIssue; 
		/// <summary>
		/// The form that contains the thumnails so they can be painted
		/// </summary>
		protected ThumbnailContainer _ThumbnailForm;

		/// <summary>
		/// The progress indicator thread
		/// </summary>
		protected System.Threading.Thread _progressThread;
		
		/// <summary>
		/// The count of the thimbnail images currently cached
		/// </summary>
		protected int _imageCount; 

		/// <summary>
		/// The the hourglass progress indicator form
		/// </summary>
		private ProgressForm _ProgressForm;
		#endregion Class Variables

	}

}
