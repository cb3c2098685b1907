/*
 * Tests OfficeSpellcheckerImpl against Word reached by late binding, from InitWordSpellCheck to
 * QuitWordSpellCheck, with languages given as decimal LCID strings such as 1033.
 */
using OfficeSpellchecker;
using Xunit;

namespace BackEnd.Tests
{
    /// <summary>
    /// 017's OfficeSpellcheckerImpl driving the Word stand-in by late binding.
    /// </summary>
    public class SpellcheckerTests
    {
        [Fact]
        public void ChecksAndSuggestsSpellingsThroughWord()
        {
            OfficeSpellcheckerImpl speller = new OfficeSpellcheckerImpl();
            Assert.Equal(true, speller.InitWordSpellCheck());
            // The caller supplies a sized array that is filled by reference; the return value is
            // the number of entries written, one dictionary here.
            string[] dictionaries = new string[5];
            Assert.Equal(1, speller.GetDictionaryList(ref dictionaries));
            Assert.True(speller.HasDictionary("English (United States)"));
            Assert.True(speller.CheckSpelling("hello", "1033", false));
            Assert.False(speller.CheckSpelling("wrold", "1033", false));
            // With the third argument true, the repeated word makes the check fail.
            Assert.False(speller.CheckSpelling("the the", "1033", true));
            string[] suggestions = new string[5];
            Assert.Equal(1, speller.GetSpellSuggestions("wrold", "1033", ref suggestions));
            Assert.Equal("world", suggestions[0]);
            Assert.Equal(true, speller.QuitWordSpellCheck());
        }

        [Fact]
        public void DictionariesMatchByNameAndLowByteAndSomeWordsHaveNoSuggestion()
        {
            OfficeSpellcheckerImpl speller = new OfficeSpellcheckerImpl();
            speller.InitWordSpellCheck();
            Assert.False(speller.HasDictionary("French (France)"));
            // HasDictionaryID returns the matched LCID, or 0 when no dictionary matches, as for
            // French 1036.
            Assert.Equal(0, speller.HasDictionaryID("1036"));
            // 0x0409 and 0x0809 share the low byte 9: the English dictionary answers.
            Assert.Equal(1033, speller.HasDictionaryID("2057"));
            string[] suggestions = new string[5];
            // A word with no suggestions returns a count of 0.
            Assert.Equal(0, speller.GetSpellSuggestions("zzxqv", "1033", ref suggestions));
            speller.QuitWordSpellCheck();
        }
    }
}
