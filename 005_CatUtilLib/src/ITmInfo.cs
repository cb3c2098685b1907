/*
 * Declares a COM-visible contract for a dialog that is fed translation memory language pairs.
 */
using System.Runtime.InteropServices;

namespace CatUtilLib
{
    [ComVisible(true)]
    public interface ITmInfo
    {
        void AddTmLanguagePair(TmLanguagePairShared tmLanguagePairShared);
        bool ShowDialog();
        bool UserAskedForHelp();
    }
}
