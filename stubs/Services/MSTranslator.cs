// Stand-in for the Microsoft Translator API that 015_MSTranslatorConnector calls (prefix
// /mstranslator): the language list, and translate with the subscription key in its header.
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;

namespace Services
{
    internal class MSTranslator
    {
        private static readonly string[] Languages = { "en:English", "de:German", "fr:French", "es:Spanish", "it:Italian", "ja:Japanese", "zh-Hans:Chinese Simplified" };

        private readonly ServiceHost host;

        public MSTranslator(ServiceHost host)
        {
            this.host = host;
        }

        public void Handle(HttpListenerContext context, string path)
        {
            var query = context.Request.QueryString;
            if (query["api-version"] != "3.0")
            {
                ServiceHost.Reply(context, 400, "application/json", "{\"error\":{\"code\":400021,\"message\":\"The API version parameter is missing or invalid.\"}}");
                return;
            }
            if (path == "/languages")
            {
                ServiceHost.Reply(context, 200, "application/json", "{\"translation\":{" + string.Join(",", Languages.Select(l => l.Split(':')).Select(l =>
                    "\"" + l[0] + "\":{\"name\":\"" + l[1] + "\",\"nativeName\":\"" + l[1] + "\",\"dir\":\"ltr\"}")) + "}}");
                return;
            }
            if (path == "/translate" && context.Request.HttpMethod == "POST")
            {
                if (!host.Keys.Contains(context.Request.Headers["Ocp-Apim-Subscription-Key"] ?? ""))
                {
                    ServiceHost.Reply(context, 401, "application/json", "{\"error\":{\"code\":401000,\"message\":\"The request is not authorized because credentials are missing or invalid.\"}}");
                    return;
                }
                string to = query["to"];
                // A missing or unlisted from fails here with 400, whereas Microsoft Translator
                // treats from as optional, detects the language and adds detectedLanguage to each
                // result; only one to value is honoured, where the service accepts several.
                if (!Languages.Any(l => l.StartsWith(query["from"] + ":")) || !Languages.Any(l => l.StartsWith(to + ":")))
                {
                    ServiceHost.Reply(context, 400, "application/json", "{\"error\":{\"code\":400036,\"message\":\"The target language is not valid.\"}}");
                    return;
                }
                // The body is [{"Text":"..."}, ...]; markup is kept as it is.
                MatchCollection texts = Regex.Matches(ServiceHost.ReadBody(context), "\"Text\":\"((?:[^\"\\\\]|\\\\.)*)\"");
                ServiceHost.Reply(context, 200, "application/json", "[" + string.Join(",", texts.Cast<Match>().Select(m =>
                    "{\"translations\":[{\"text\":" + ServiceHost.JsonString(ServiceHost.MachineTranslate(to, Regex.Unescape(m.Groups[1].Value))) + ",\"to\":\"" + to + "\"}]}")) + "]");
                return;
            }
            ServiceHost.Reply(context, 404, "application/json", "{\"error\":{\"code\":404000,\"message\":\"Not found\"}}");
        }
    }
}
