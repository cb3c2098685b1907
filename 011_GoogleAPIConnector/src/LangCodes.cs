/*
 * Holds a fixed table from short language labels to longer display names and looks entries up by
 * exact key.
 */
using System.Collections.Generic;
using System.Linq;

namespace GoogleAPIConnector
{
    class LangCodes
    {
        Dictionary<string, string> langCodes = new Dictionary<string, string>();

        public LangCodes()
        {
            // The first two keys lack the closing parenthesis that their values have, so only that
            // exact form matches.
            langCodes.Add("Chinese (Simplified", "Chinese (Simplified)");
            langCodes.Add("Chinese (Traditional", "Chinese (Traditional)");
            langCodes.Add("Kurdish", "Kurdish (Kurmanji)");
            langCodes.Add("Burmese", "Myanmar (Burmese)");
            langCodes.Add("Sinhala", "Sinhala");
        }

        public List<string> GetKeys()
        {
            return langCodes.Keys.ToList();
        }

        /// <summary>
        /// Returns the display name for an exact, case-sensitive key, or an empty string for any
        /// other key.
        /// </summary>
        public string Lookup(string key)
        {
            if (langCodes.ContainsKey(key))
            {
                return langCodes[key];
            }
            return "";
        }
    }
}
