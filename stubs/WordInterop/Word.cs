// Stand-in for Microsoft.Office.Interop.Word, holding only what 017_OfficeSpellchecker reaches by
// late binding. Spelling is real: a word is right when Debian's word list
// (/usr/share/dict/american-english, package wamerican) holds it, for the English (United States)
// language, the one that reports a dictionary; suggestions are the listed words one edit away.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;

namespace Microsoft.Office.Interop.Word
{
    public class ApplicationClass
    {
        public Documents Documents { get; } = new Documents();

        public Languages Languages { get; } = new Languages();

        /// <summary>
        /// Only empties the document list in this stub; Word's Quit ends the Word application.
        /// </summary>
        public void Quit()
        {
            Documents.Clear();
        }
    }

    [DefaultMember("Item")]
    public class Documents : IEnumerable
    {
        private readonly List<Document> documents = new List<Document>();

        public int Count => documents.Count;

        public Document Add()
        {
            Document document = new Document(this);
            documents.Add(document);
            return document;
        }

        /// <summary>1-based, as Word counts.</summary>
        public Document Item(int index) => documents[index - 1];

        internal void Remove(Document document) => documents.Remove(document);

        internal void Clear() => documents.Clear();

        /// <summary>Over a snapshot: documents close while they are enumerated.</summary>
        public IEnumerator GetEnumerator() => documents.ToList().GetEnumerator();
    }

    public class Document
    {
        private readonly Documents owner;
        private readonly Range content = new Range();

        internal Document(Documents owner)
        {
            this.owner = owner;
        }

        public Range Content => content;

        /// <summary>
        /// The saveChanges argument is ignored and nothing is saved here; in Word it decides
        /// whether changes are saved before the document closes.
        /// </summary>
        public void Close(int saveChanges)
        {
            owner.Remove(this);
        }
    }

    public class Range
    {
        private int languageID = Language.EnglishUS;

        public string Text { get; set; } = "";

        /// <summary>Set from a string such as "1033" or a number.</summary>
        public object LanguageID
        {
            get => languageID;
            set => languageID = Convert.ToInt32(value);
        }

        public bool NoProofing { get; set; }

        public void InsertAfter(string text)
        {
            Text += text;
        }

        private IEnumerable<string> Words => Regex.Matches(Text, "[A-Za-z']+").Cast<Match>().Select(m => m.Value.Trim('\''));

        private bool Proofed => !NoProofing && languageID == Language.EnglishUS;

        public Errors SpellingErrors => new Errors(Proofed ? Words.Count(w => !WordList.Contains(w)) : 0);

        /// <summary>The one grammar rule checked: a word written twice in a row.</summary>
        public Errors GrammaticalErrors
        {
            get
            {
                string[] words = Words.Select(w => w.ToLowerInvariant()).ToArray();
                return new Errors(Proofed ? Enumerable.Range(1, Math.Max(0, words.Length - 1)).Count(i => words[i] == words[i - 1]) : 0);
            }
        }

        public IEnumerable GetSpellingSuggestions()
        {
            string word = Words.FirstOrDefault() ?? "";
            return Proofed ? WordList.OneEditAway(word).Select(w => new SpellingSuggestion { Name = w }).ToList() : new List<SpellingSuggestion>();
        }
    }

    public class Errors
    {
        internal Errors(int count)
        {
            Count = count;
        }

        public int Count { get; }
    }

    public class SpellingSuggestion
    {
        public string Name { get; set; }
    }

    public class Languages : IEnumerable
    {
        /// <summary>
        /// Three languages, of which only English (United States) has dictionaries; Word lists
        /// every language it supports.
        /// </summary>
        private readonly List<Language> languages = new List<Language>
        {
            new Language("English (United States)", "English (US)", Language.EnglishUS, new Dictionary("american-english"), new Dictionary("american-english grammar")),
            new Language("French (France)", "Français", 1036, null, null),
            new Language("(no proofing)", "(no proofing)", 1024, null, null),
        };

        public int Count => languages.Count;

        public IEnumerator GetEnumerator() => languages.GetEnumerator();
    }

    public class Language
    {
        internal const int EnglishUS = 1033;

        internal Language(string nameLocal, string name, int id, Dictionary spelling, Dictionary grammar)
        {
            NameLocal = nameLocal;
            Name = name;
            ID = id;
            ActiveSpellingDictionary = spelling;
            ActiveGrammarDictionary = grammar;
        }

        public string NameLocal { get; }

        public string Name { get; }

        public int ID { get; }

        public Dictionary ActiveSpellingDictionary { get; }

        public Dictionary ActiveGrammarDictionary { get; }
    }

    public class Dictionary
    {
        internal Dictionary(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }

    internal static class WordList
    {
        private static readonly Lazy<HashSet<string>> words = new Lazy<HashSet<string>>(() =>
            new HashSet<string>(File.ReadLines("/usr/share/dict/american-english")));

        public static bool Contains(string word) => words.Value.Contains(word) || words.Value.Contains(word.ToLowerInvariant());

        public static IEnumerable<string> OneEditAway(string word)
        {
            const string letters = "abcdefghijklmnopqrstuvwxyz'";
            string w = word.ToLowerInvariant();
            IEnumerable<string> edits = Enumerable.Range(0, w.Length).Select(i => w.Remove(i, 1))
                .Concat(Enumerable.Range(0, Math.Max(0, w.Length - 1)).Select(i => w.Substring(0, i) + w[i + 1] + w[i] + w.Substring(i + 2)))
                .Concat(Enumerable.Range(0, w.Length).SelectMany(i => letters.Select(c => w.Substring(0, i) + c + w.Substring(i + 1))))
                .Concat(Enumerable.Range(0, w.Length + 1).SelectMany(i => letters.Select(c => w.Insert(i, c.ToString()))));
            return edits.Where(e => e != w && words.Value.Contains(e)).Distinct().OrderBy(e => e);
        }
    }
}
