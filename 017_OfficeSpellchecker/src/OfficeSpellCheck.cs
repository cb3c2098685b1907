/*
 * Declares the contract for a spell checker backed by Word. It covers starting and stopping it,
 * looking up installed dictionaries by name or ID, checking a word, and listing results into
 * caller-sized arrays.
 */
namespace OfficeSpellchecker
{
    public interface OfficeSpellCheck
    {
        object InitWordSpellCheck();


        object QuitWordSpellCheck();

        bool HasDictionary(string dictionaryLanguage);

        int HasDictionaryID(string dictionaryID);

        bool CheckSpelling(string wordToCheck, string dictionaryLanguage, bool checkGrammar);

        int GetSpellSuggestions(string wordToCheck, string dictionaryLanguage, ref string[] SuggestArray);

        int GetDictionaryList(ref string[] LangArray);
    }
}
