using System;
using System.Collections;
using InternalEventAPIExtension;




namespace CylaDor
{
	/// <summary>
	/// FileIOPlugin handles the file I/O events for PO files.
	/// </summary>


	[InternalEventAPIAttribute(InternalEventType.FileIO)]

	public class FileIOPlugin:IFileIO
	{
		

        /// <summary>
        /// OnExtract is called when the user checks a document out.
        /// </summary>
        /// <param name="transStorage">The input is an InternalEventAPITransactionStorage object, which contains
		/// all the relevant information about the current transaction.</param>
		/// 
        public void OnExtract(ref InternalEventAPITransactionStorage transStorage)
        {
			// The extension is whatever follows the last dot, so "a.po" gives "po"; a name with no
			// dot yields the whole name and falls to the default case.
			string currentFileType = transStorage.FileName.Substring(transStorage.FileName.LastIndexOf(".")+1);
			switch ( currentFileType )
			{
			case "pohtml":
			{
				PO_converter converter = new PO_converter();
				// The converter deletes the checked-in .pohtml file and writes the rebuilt PO next
				// to it, dropping the last four characters of the name.
				string conversionResult = converter.ConvertPOHTMLFile( transStorage.FileName );
				transStorage.NewFileName = conversionResult;
									
				
				transStorage.HasFeedback = true;
				ArrayList feedbackMessage = new ArrayList();
				feedbackMessage.Add( "Hello There" );
				// FeedbackArray is sized from the list before CopyTo, since CopyTo needs a
				// destination at least as long as the list.
				transStorage.FeedbackArray = new string[ feedbackMessage.Count ];
				feedbackMessage.CopyTo( transStorage.FeedbackArray );
				break;
			}
			case "po":
			{
				PO_converter converter = new PO_converter();
				// For a plain .po file the converter writes "<name>_final", deletes the input,
				// then moves the result back over the original name; the returned "Done" is not
				// used here.
				converter.ConvertPOHTMLFile( transStorage.FileName );
				break;
			}
			default:
			{
				break;
			}
			}
		}

        /// <summary>
        /// OnInsert is called when the user checks a target document into the System
        /// </summary>
        /// <param name="transStorage"></param>
        public void OnInsert(ref InternalEventAPITransactionStorage transStorage)
        {
			string currentFileType = transStorage.FileName.Substring(transStorage.FileName.LastIndexOf(".")+1);
			switch ( currentFileType )
			{
				case "po":
				{
					PO_converter converter = new PO_converter();
					// Writes "<name>.pohtml" as source and "<name>.po.trans.html" as target;
					// NewFileName points the system at the source HTML.
					string conversionResult = converter.ConvertPOFile( transStorage.FileName );
					transStorage.NewFileName = conversionResult;
					break;
				}
				default:
				{
					break;
				}
			}
        }

		/// <summary>
		/// OnLoadForAlignment is called when the document is being aligned in the
		/// Verification ToolBox.
		/// </summary>
		/// <param name="transStorage">An "InOut" object that is passed in and out of the system. 
		/// Be sure to update this to make your changes appear in Catalyst.</param>
		/// 
		public void OnLoadForAlignment(ref InternalEventAPITransactionStorage transStorage)
		{
			string currentFileType=transStorage.FileName.Substring(transStorage.FileName.LastIndexOf(".")+1);


			switch ( currentFileType )
			{
				case "po":
				{
					PO_converter converter = new PO_converter();
					// Same conversion as check-in, so the aligned document matches the extracted
					// one.
					string conversionResult = converter.ConvertPOFile( transStorage.FileName );
					transStorage.NewFileName = conversionResult;
					break;
				}
				default:
				{
					break;
				}
			}
		}

        public void OnConfigure()
        {
        }

    }
}
