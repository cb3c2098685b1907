// Stand-in for the translation service that 008_LorviLio calls (prefix /lorvilio): the ping, the
// engine list and the translate call, each checking the Subscription-Key header.
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;

namespace Services
{
    internal class LorviLio
    {
        /// <summary>The engines: English to and from each other language, in the generic category.</summary>
        private static readonly string[] Pairs = { "en:de", "en:fr", "en:es", "en:it", "en:ja", "de:en", "fr:en", "es:en", "it:en", "ja:en" };

        private readonly ServiceHost host;

        public LorviLio(ServiceHost host)
        {
            this.host = host;
        }

        public void Handle(HttpListenerContext context, string path)
        {
            if (!host.Keys.Contains(context.Request.Headers["Subscription-Key"] ?? ""))
            {
                ServiceHost.Reply(context, 401, "application/json", "{\"error\":\"Invalid subscription key\"}");
                return;
            }
            if (path == "" || path == "/")
            {
                ServiceHost.Reply(context, 200, "application/json", "{\"status\":\"ok\"}");
                return;
            }
            if (path == "/api/listlanguages")
            {
                ServiceHost.Reply(context, 200, "application/json", "{\"translation_engines\":[" + string.Join(",", Pairs.Select(p => p.Split(':')).Select(p =>
                    "{\"from\":\"" + p[0] + "\",\"to\":\"" + p[1] + "\",\"category\":\"generic\"}")) + "]}");
                return;
            }
            if (path == "/v1/translate" && context.Request.HttpMethod == "POST")
            {
                var query = context.Request.QueryString;
                if (!Pairs.Contains(query["from"] + ":" + query["to"]) || query["category"] != "generic")
                {
                    ServiceHost.Reply(context, 400, "application/json", "{\"error\":\"No engine for this pair and category\"}");
                    return;
                }
                // The body is {"rules":["text", ...]}: each rule is translated in turn.
                MatchCollection rules = Regex.Matches(ServiceHost.ReadBody(context), "\"((?:[^\"\\\\]|\\\\.)*)\"");
                string translations = string.Join(",", rules.Cast<Match>().Skip(1).Select(m =>
                    "{\"text\":" + ServiceHost.JsonString(ServiceHost.MachineTranslate(query["to"], Regex.Unescape(m.Groups[1].Value))) + "}"));
                ServiceHost.Reply(context, 200, "application/json", "{\"translations\":[" + translations + "]}");
                return;
            }
            ServiceHost.Reply(context, 404, "application/json", "{\"error\":\"Not found\"}");
        }
    }
}
