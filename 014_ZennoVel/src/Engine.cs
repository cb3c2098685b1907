/*
 * Holds one translation engine's name, its source and target language codes with display names,
 * and a stock engine value, and renders them as a readable label.
 */
namespace ZennoVel
{
    public class Engine
    {
        public string name { get; set; }
        public string src { get; set; }
        public string trg { get; set; }
        public string srcName { get; set; }
        public string trgName { get; set; }
        public string stockengine { get; set; }

        public override string ToString()
        {
            // For name "General", src "en" and trg "de" this gives "General (en -> de)".
            return string.Format("{0} ({1} -> {2})", name, src, trg);
        }
    }
}
