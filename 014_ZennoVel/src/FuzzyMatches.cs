/*
 * Carries one fuzzy lookup result: the matched text, the source text it was matched against, and
 * how close the match is as a percentage. Because it is a struct, each assignment or pass copies
 * all three fields.
 */
namespace ZennoVel
{
    // Structures
    struct FuzzyMatches
    {
        /// <summary>
        /// Backing field for Match; no property logic checks or changes the value.
        /// </summary>
        string _Match;
        string _SourceFuzzy;
        /// <summary>
        /// Stored exactly as it is set; no range check keeps it within 0 to 100.
        /// </summary>
        double _PercentageMatch;

        public double PercentageMatch
        {
            get
            {
                return _PercentageMatch;
            }
            set
            {
                _PercentageMatch = value;
            }
        }
        public string Match
        {
            get
            {
                return _Match;
            }
            set
            {
                _Match = value;
            }
        }

        public string SourceFuzzy
        {
            get
            {
                return _SourceFuzzy;
            }
            set
            {
                _SourceFuzzy = value;
            }
        }
    }
}
