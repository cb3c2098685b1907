// The translation memories the TM server stand-ins hold: read from a tab-separated file, added to
// by update calls, searched by similarity.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Services
{
    public class TranslationUnit
    {
        public string Source;
        public string Target;
        public string User;
        public long Modified;
        public List<KeyValuePair<string, string>> Attributes = new List<KeyValuePair<string, string>>();
    }

    public class TranslationMemory
    {
        public string Name;
        public string SourceLanguage;
        public string TargetLanguage;
        public string UpdatePasscode = "";
        public bool Enabled = true;
        public readonly List<TranslationUnit> Units = new List<TranslationUnit>();

        /// <summary>
        /// Reads the file: "@tm NAME SOURCE-LANGUAGE TARGET-LANGUAGE [PASSCODE [disabled]]" lines
        /// declare the memories, "NAME SOURCE TARGET" lines add units, all tab-separated; "#"
        /// starts a comment.
        /// </summary>
        public static Dictionary<string, TranslationMemory> Load(string file)
        {
            Dictionary<string, TranslationMemory> memories = new Dictionary<string, TranslationMemory>(StringComparer.OrdinalIgnoreCase);
            if (file == null)
            {
                return memories;
            }
            foreach (string line in File.ReadAllLines(file))
            {
                string[] fields = line.Split('\t');
                if (line.StartsWith("#") || fields.Length < 3)
                {
                    continue;
                }
                if (fields[0] == "@tm")
                {
                    memories[fields[1]] = new TranslationMemory
                    {
                        Name = fields[1],
                        SourceLanguage = fields[2],
                        TargetLanguage = fields[3],
                        UpdatePasscode = fields.Length > 4 ? fields[4] : "",
                        Enabled = !(fields.Length > 5 && fields[5] == "disabled"),
                    };
                }
                else if (memories.TryGetValue(fields[0], out TranslationMemory memory))
                {
                    memory.Add(new TranslationUnit { Source = fields[1], Target = fields[2], User = "import" });
                }
            }
            return memories;
        }

        public void Add(TranslationUnit unit)
        {
            unit.Modified = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
            lock (Units)
            {
                Units.RemoveAll(u => u.Source == unit.Source && u.Target == unit.Target);
                Units.Add(unit);
            }
        }

        /// <summary>The units whose source is at least minimum percent like the text, best first.</summary>
        public List<KeyValuePair<TranslationUnit, int>> Search(string text, int minimum)
        {
            lock (Units)
            {
                return Units.Select(u => new KeyValuePair<TranslationUnit, int>(u, Similarity(text, u.Source)))
                    .Where(m => m.Value >= minimum).OrderByDescending(m => m.Value).ToList();
            }
        }

        /// <summary>100 less the edit distance (case ignored) as a share of the longer text.</summary>
        public static int Similarity(string a, string b)
        {
            a = a.ToLowerInvariant();
            b = b.ToLowerInvariant();
            if (a.Length == 0 && b.Length == 0)
            {
                return 100;
            }
            int[] previous = Enumerable.Range(0, b.Length + 1).ToArray();
            for (int i = 1; i <= a.Length; i++)
            {
                int[] current = new int[b.Length + 1];
                current[0] = i;
                for (int j = 1; j <= b.Length; j++)
                {
                    current[j] = Math.Min(Math.Min(current[j - 1], previous[j]) + 1, previous[j - 1] + (a[i - 1] == b[j - 1] ? 0 : 1));
                }
                previous = current;
            }
            return (int)Math.Floor(100.0 * (1 - (double)previous[b.Length] / Math.Max(a.Length, b.Length)));
        }
    }
}
