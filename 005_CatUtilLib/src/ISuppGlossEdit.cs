/*
 * Declares a COM-visible contract for a glossary edit dialog that takes word pairs in and hands
 * edited pairs back through ref parameters.
 */
using System.Runtime.InteropServices;

namespace CatUtilLib
{
    [ComVisible(true)]
    public interface ISuppGlossEdit
    {
        void AddGlosssWordPair(GlossWordPairShared GlossWordPairToAdd);
        bool ShowDialog(ref bool bCancelled);
        bool GetFirstEditResult(ref GlossWordPairShared GlossWordPairToAdd);
        bool GetEditResult(ref GlossWordPairShared GlossWordPairToAdd);
    }

}
