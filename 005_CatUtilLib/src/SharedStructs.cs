using System.Runtime.InteropServices;

namespace CatUtilLib
{
    /// <summary>
    /// One language pair of a TM file, as the host hands it to the TM info dialog.
    /// </summary>
    [ComVisible(true)]
    public struct TmLanguagePairShared
    {
        public string _File;
        public string _Source;
        public string _Target;
    }

    /// <summary>
    /// One glossary entry, source and target term, as the host hands it to the glossary-edit
    /// dialog and reads it back.
    /// </summary>
    [ComVisible(true)]
    public struct GlossWordPairShared
    {
        public string _Source;
        public string _Target;
    }
}
