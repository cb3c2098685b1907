/*
 * Holds the conversion options as plain public fields, which the background worker copies onto the
 * converter just before converting.
 */
using BCL.easyConverter.Word; // For options

namespace PDF2WordExplorer
{
    /// <summary>
    /// Stores the conversion settings.
    /// </summary>
    public class PDF2WordSettings
    {
        /// <summary>
        /// Only the default method makes the worker apply the reflow options below; any other value
        /// applies the tagged options instead.
        /// </summary>
        public optConversionMethod ConversionMethod;
        public optOutputDocumentFormat OutputDocumentFormat;
        public int WordConversionTimeout;
        public int FileConversionTimeout;
        public bool Sandboxed;
        public int JPEGQuality;

        //Reflow conversion method has these options.
        public bool ConnectHyphens;
        public bool ShrinkCharacterSpacing;
        public bool MatchPDFLineBreaks;
        public bool RemoveHiddenText;
        /// <summary>
        /// The worker passes the inverse to DoNotAdjustFonts, so true lets the converter adjust
        /// fonts.
        /// </summary>
        public bool AdjustFonts;
        public bool WordpadImages;
        public optBkmk ConvertBookmarks;
        public optOcr OcrOption;

        //Create tagged conversion method has these options.
        public optDocumentType DocumentType;
        public bool ExtractText;
        public bool ExtractImages;
        public bool AdjustSpacing;
        public bool DetectHeader;
        public bool ExtractHyperlinks;
        public bool MergeText;
        public bool MergeParagraphs;
        public bool ShrinkFonts;
        public bool AdjustFontNames;
    }
}
