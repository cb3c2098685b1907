/*
 * Declares a COM-visible contract for loading a TBX file, then reading its languages, counts and
 * per-index terms through ref parameters.
 */
using System.Runtime.InteropServices;

namespace CatUtilLib
{
    [ComVisible(true)]
    public interface ITbxLoaderInterface1
    {
        bool Load(string fileName);
        bool GetTbxTerms(int termIndex, ref string[] transTermList);
        void GetPairsCount(ref int langCount);
        void GetTbxLanguages(ref string[] languageList);
        void GetLanguageCount(ref int langCount);
    }
}
