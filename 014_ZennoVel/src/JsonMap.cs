/*
 * Holds the shapes that Newtonsoft.Json fills from three kinds of API reply: an engine list, a
 * status and a translation result. Each reply nests the same way: an outer wrapper with a response
 * property, whose type string sits beside a kind-specific body. Properties without attributes rely
 * on their names matching the JSON keys.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace ZennoVel
{
    // Main response model classes
    internal class EngineListBody
    {
        /// <summary>
        /// Stays null when the reply lacks this key, since it has no initializer.
        /// </summary>
        public List<Engine> engines { get; set; }
    }

    internal class StatusBody
    {
        /// <summary>
        /// The attribute fixes the JSON key, so renaming this property keeps reading "state".
        /// </summary>
        [JsonProperty("state")]
        public string state { get; set; }

        [JsonProperty("engine")]
        public string engine { get; set; }
    }

    internal class EngineListResponse
    {
        public string type { get; set; }
        public EngineListBody body { get; set; }
    }

    internal class StatusResponse
    {
        public string type { get; set; }
        public StatusBody body { get; set; }
    }

    // API Response wrapper classes
    internal class ApiEngnineListResponse
    {
        public EngineListResponse response { get; set; }
    }

    internal class ApiStatusResponse
    {
        public StatusResponse response { get; set; }
    }

    // Translation response classes
    public class TranslationData
    {
        public string src { get; set; }
        public string trg { get; set; }
        public string str { get; set; }
        public string auth { get; set; }
        public string engine { get; set; }
    }

    public class TranslationBody
    {
        /// <summary>
        /// A list, so one reply can carry several entries; null if the key is missing.
        /// </summary>
        public List<TranslationData> translationData { get; set; }
    }

    public class TranslationResponse
    {
        public string type { get; set; }
        public TranslationBody body { get; set; }
    }

    public class ApiTranslationResponse
    {
        public TranslationResponse response { get; set; }
    }
}
