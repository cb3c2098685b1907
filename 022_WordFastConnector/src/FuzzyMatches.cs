/*
 * Holds one fuzzy lookup row from a server reply: the rate read from cell 0, the stored source
 * text from cell 4 and the target text from cell 6.
 */
namespace WordFastConnector
{
    struct FuzzyMatches
    {
        private double _PercentageMatch;

        public double PercentageMatch
        {
            get { return _PercentageMatch; }
            set { _PercentageMatch = value; }
        }

        private string _Match;

        public string Match
        {
            get { return _Match; }
            set { _Match = value; }
        }

        private string _SourceFuzzy;

        public string SourceFuzzy
        {
            get { return _SourceFuzzy; }
            set { _SourceFuzzy = value; }
        }

    }
}
