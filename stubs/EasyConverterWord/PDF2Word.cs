// Stand-in for the PDF-to-Word SDK BCL.easyConverter.Word, which no registry serves: the members
// 018_PDF2WordExplorer and its generated samples use. The conversion engine is not rebuilt and its
// licence stays in force: ConvertToWord checks its arguments, then refuses with
// eWordLicenseExpired. Every failure is a PDF2WordException.
using System;
using System.IO;

namespace BCL.easyConverter.Word
{
    public enum hrError
    {
        eNone = 0,
        eInvalidArgument,
        eWordLicenseExpired,
    }

    public enum optConversionMethod
    {
        CNV_METHOD_DEFAULT,
        CNV_METHOD_TEXT_FLOW,
        CNV_METHOD_USE_SPACES_AND_TABS,
        CNV_METHOD_USE_TEXTBOXES,
    }

    public enum optOutputDocumentFormat
    {
        OPT_OUTPUT_RTF,
        OPT_OUTPUT_DOC,
        OPT_OUTPUT_DOCX,
        OPT_OUTPUT_DOC_VIA_OFFICE,
        OPT_OUTPUT_DOCX_VIA_OFFICE,
    }

    public enum optBkmk
    {
        OPT_BKMK_NONE,
        OPT_BKMK_PAGE_START,
        OPT_BKMK_PDF_EXTRACT,
    }

    public enum optOcr
    {
        OPT_OCR_TEXT_IMAGE,
        OPT_OCR_TEXTONLY,
        OPT_OCR_IMAGEONLY,
    }

    public enum optDocumentType
    {
        DOCTYPE_SINGLE_COLUMN,
        DOCTYPE_MULTI_COLUMN,
        DOCTYPE_PLEADING,
    }

    public class PDF2WordException : Exception
    {
        public PDF2WordException(hrError errorCode, string message) : base(message)
        {
            ErrorCode = errorCode;
        }

        public hrError ErrorCode { get; }
    }

    public class PDF2Word : IDisposable
    {
        public optConversionMethod ConversionMethod { get; set; }
        public optOutputDocumentFormat OutputDocumentFormat { get; set; }
        public optBkmk ConvertBookmarks { get; set; } = optBkmk.OPT_BKMK_PAGE_START;
        public optOcr OcrOption { get; set; }
        public optDocumentType DocumentType { get; set; }
        public int WordConversionTimeout { get; set; } = 300000;
        public int FileConversionTimeout { get; set; } = 300000;
        public int JpegQuality { get; set; } = 75;
        public bool Sandboxed { get; set; } = true;
        public bool ConnectHyphens { get; set; }
        public bool ShrinkCharacterSpacingToPreventWrap { get; set; }
        public bool MatchPDFLineBreaks { get; set; }
        public bool RemoveHiddenText { get; set; } = true;
        public bool DoNotAdjustFonts { get; set; }
        public bool WordpadImages { get; set; }
        public bool ExtractText { get; set; } = true;
        public bool ExtractImages { get; set; } = true;
        public bool AdjustSpacing { get; set; }
        public bool DetectHeader { get; set; }
        public bool ExtractHyperlinks { get; set; }
        public bool MergeText { get; set; } = true;
        public bool MergeParagraphs { get; set; } = true;
        public bool ShrinkFonts { get; set; } = true;
        public bool AdjustFontNames { get; set; } = true;

        public void ConvertToWord(string input, string output, string password, int startPage, int endPage)
        {
            if (string.IsNullOrEmpty(input) || string.IsNullOrEmpty(output) || startPage < 0 || (endPage != -1 && endPage < startPage))
            {
                throw new PDF2WordException(hrError.eInvalidArgument, "Invalid argument.");
            }
            if (!File.Exists(input))
            {
                throw new PDF2WordException(hrError.eInvalidArgument, "The input file " + input + " was not found.");
            }
            // This always refuses after the checks, so no option set above and no password ever
            // changes the outcome; the real converter writes the Word document to output.
            throw new PDF2WordException(hrError.eWordLicenseExpired, "The license of the PDF to Word converter has expired.");
        }

        public void Dispose()
        {
        }
    }
}
