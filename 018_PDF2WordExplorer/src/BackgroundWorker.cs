using System;
using BCL.easyConverter.Word; // For exceptions

namespace PDF2WordExplorer
{
    /// <summary>
    /// Works in a background thread to convert a PDF to Word document/image and informs
    /// the owner window when completed with the results.
    /// </summary>
    class BackgroundWorker
    {
        #region Internals
        /// <summary>
        /// These are set once in the constructor and then read only by Run on the background
        /// thread.
        /// </summary>
        private WindowRun owner;
        private string inputFilename;
        private string outputFilename;
        private PDF2WordSettings settings;

        /// <summary>
        /// Callback to inform main window we are finished.
        /// </summary>
        /// <param name="failed"></param>
        /// <param name="errorCode"></param>
        /// <param name="errorMessage"></param>
        private delegate void FinishedDelegate(bool failed, hrError errorCode, string errorMessage);
        #endregion

        /// <summary>
        /// Creates the background task conversion worker.
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="inputFilename"></param>
        /// <param name="outputFilename"></param>
        /// <param name="settings"></param>
        public BackgroundWorker(WindowRun owner, string inputFilename, string outputFilename, PDF2WordSettings settings)
        {
            this.owner = owner;
            this.inputFilename = inputFilename;
            this.outputFilename = outputFilename;
            this.settings = settings;
        }

        /// <summary>
        /// Performs the conversion. Called from another thread.
        /// </summary>
        public void Run()
        {
            try
            {
                // The using block disposes the converter even when ConvertToWord throws.
                using(PDF2Word doc = new PDF2Word())
                {
                    // Set relevant options.
                    doc.ConversionMethod = settings.ConversionMethod;
                    doc.OutputDocumentFormat = settings.OutputDocumentFormat;
                    doc.WordConversionTimeout = settings.WordConversionTimeout;
                    doc.FileConversionTimeout = settings.FileConversionTimeout;
                    doc.Sandboxed = settings.Sandboxed;
                    doc.JpegQuality = settings.JPEGQuality;
                    // Only the default (reflow) method receives the reflow options. Every other
                    // method receives the tagged options.
                    if(settings.ConversionMethod == optConversionMethod.CNV_METHOD_DEFAULT) 
                    {
                        doc.ConnectHyphens = settings.ConnectHyphens;
                        doc.ShrinkCharacterSpacingToPreventWrap = settings.ShrinkCharacterSpacing;
                        doc.MatchPDFLineBreaks = settings.MatchPDFLineBreaks;
                        doc.RemoveHiddenText = settings.RemoveHiddenText;
                        // The converter property is negative, so the value is inverted:
                        // AdjustFonts true gives DoNotAdjustFonts false.
                        doc.DoNotAdjustFonts = settings.AdjustFonts !=true;
                        doc.WordpadImages = settings.WordpadImages;
                        doc.ConvertBookmarks = settings.ConvertBookmarks;
                        doc.OcrOption = settings.OcrOption;
                    }
                    else
                    {
                        doc.DocumentType = settings.DocumentType;
                        doc.ExtractText = settings.ExtractText;
                        doc.ExtractImages = settings.ExtractImages;
                        doc.AdjustSpacing = settings.AdjustSpacing;
                        doc.DetectHeader = settings.DetectHeader;
                        doc.ExtractHyperlinks = settings.ExtractHyperlinks;
                        doc.MergeText = settings.MergeText;
                        doc.MergeParagraphs = settings.MergeParagraphs;
                        doc.ShrinkFonts = settings.ShrinkFonts;
                        doc.AdjustFontNames = settings.AdjustFontNames;
                    }
                    // This blocks the worker thread until the conversion ends. Success is reported
                    // only if it returns without throwing.
                    doc.ConvertToWord(inputFilename, outputFilename, "", 0, -1);
                    NotifyFinished(false, hrError.eNone, String.Empty);
                }
            }
            catch (PDF2WordException ex)
            {
                // The library's error code is passed along so the window can single out an expired
                // licence.
                NotifyFinished(true, ex.ErrorCode, ex.Message); // Conversion failed notify the window.
            }
        }

        /// <summary>
        /// Uses the main window's dispatcher to invoke the main window's callback.
        /// </summary>
        /// <param name="failed"></param>
        /// <param name="errorCode"></param>
        /// <param name="errorMessage"></param>
        private void NotifyFinished(bool failed, hrError errorCode, string errorMessage)
        {
            // FinishedHandler touches controls, so it must run on the UI thread. Invoke is
            // synchronous, so this thread waits until the handler returns, including any message
            // box the user has to dismiss.
            owner.Dispatcher.Invoke(new FinishedDelegate(owner.FinishedHandler), failed, errorCode, errorMessage);
        }
    }
}
