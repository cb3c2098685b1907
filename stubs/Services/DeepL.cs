// Stand-in for the DeepL API that 006_DeepLConnector calls (prefix /deepl).
using System.Collections.Specialized;
using System.Linq;
using System.Net;
using System.Web;

namespace Services
{
    internal class DeepL
    {
        private static readonly string[] SourceLanguages = { "EN:English", "DE:German", "FR:French", "ES:Spanish", "IT:Italian", "JA:Japanese", "PT:Portuguese" };
        private static readonly string[] TargetLanguages = { "EN-GB:English (British)", "EN-US:English (American)", "DE:German", "FR:French", "ES:Spanish", "IT:Italian", "JA:Japanese", "PT-BR:Portuguese (Brazilian)", "PT-PT:Portuguese (European)" };

        private readonly ServiceHost host;

        public DeepL(ServiceHost host)
        {
            this.host = host;
        }

        public void Handle(HttpListenerContext context, string path)
        {
            if (path == "" || path == "/")
            {
                ServiceHost.Reply(context, 200, "text/html", "<html></html>");
                return;
            }
            NameValueCollection query = context.Request.QueryString;
            if (!host.Keys.Contains(query["auth_key"] ?? ""))
            {
                ServiceHost.Reply(context, 403, "application/json", "{\"message\":\"Wrong endpoint or authorization\"}");
                return;
            }
            switch (path)
            {
                case "/usage":
                    // The usage figures are fixed: character_count is always 0 and the limit
                    // always 500000 here, whereas DeepL reports the characters actually used on
                    // the key.
                    ServiceHost.Reply(context, 200, "application/json", "{\"character_count\":0,\"character_limit\":500000}");
                    return;
                case "/languages":
                    string[] languages = query["type"] == "target" ? TargetLanguages : SourceLanguages;
                    ServiceHost.Reply(context, 200, "application/json", "[" + string.Join(",", languages.Select(l => l.Split(':')).Select(l =>
                        "{\"language\":\"" + l[0] + "\",\"name\":\"" + l[1] + "\"}")) + "]");
                    return;
                case "/translate":
                    NameValueCollection form = context.Request.HttpMethod == "POST" ? HttpUtility.ParseQueryString(ServiceHost.ReadBody(context)) : query;
                    string source = form["source_lang"], target = form["target_lang"];
                    // A missing or unlisted source_lang fails here with 400, whereas DeepL treats
                    // source_lang as optional and detects the language, so
                    // detected_source_language here only echoes what was sent.
                    if (!SourceLanguages.Any(l => l.StartsWith(source + ":")) || !TargetLanguages.Any(l => l.StartsWith(target + ":")))
                    {
                        ServiceHost.Reply(context, 400, "application/json", "{\"message\":\"Value for 'target_lang' not supported.\"}");
                        return;
                    }
                    // With tag_handling=xml the tags, and what ignore_tags names, come back as sent.
                    string text = ServiceHost.MachineTranslate(target, form["text"] ?? "");
                    ServiceHost.Reply(context, 200, "application/json", "{\"translations\":[{\"detected_source_language\":\"" + source + "\",\"text\":" + ServiceHost.JsonString(text) + "}]}");
                    return;
            }
            ServiceHost.Reply(context, 404, "application/json", "{\"message\":\"Not found\"}");
        }
    }
}
