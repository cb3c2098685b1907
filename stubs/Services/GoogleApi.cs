// Stand-in for the paid translation API that 011_GoogleAPIConnector calls (prefix /googleapi).
using System.Linq;
using System.Net;
using System.Web;

namespace Services
{
    internal class GoogleApi
    {
        private static readonly string[] Languages = { "en:English", "hmn:Hmong", "de:German", "fr:French", "es:Spanish", "it:Italian", "ja:Japanese" };

        private readonly ServiceHost host;

        public GoogleApi(ServiceHost host)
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
            var query = context.Request.QueryString;
            if (!host.Keys.Contains(query["key"] ?? ""))
            {
                ServiceHost.Reply(context, 400, "application/json", "{\"error\":{\"code\":400,\"message\":\"API key not valid. Please pass a valid API key.\"}}");
                return;
            }
            if (path == "/language/translate/v2/languages")
            {
                string list = string.Join(",", Languages.Select(l => l.Split(':')).Select(l => "{\"language\":\"" + l[0] + "\",\"name\":\"" + l[1] + "\"}"));
                ServiceHost.Reply(context, 200, "application/json; charset=UTF-8", "{\"data\":{\"languages\":[" + list + "]}}");
                return;
            }
            if (path == "/language/translate/v2")
            {
                string target = query["target"] ?? "";
                // Here a missing or unlisted source gives 400, whereas Google's API treats source
                // as optional and detects the language.
                if (!Languages.Any(l => l.StartsWith(target + ":")) || !Languages.Any(l => l.StartsWith(query["source"] + ":")))
                {
                    ServiceHost.Reply(context, 400, "application/json", "{\"error\":{\"code\":400,\"message\":\"Bad language pair\"}}");
                    return;
                }
                // Only the query string is read, and one translation comes back; Google accepts
                // repeated q values, and POST bodies, and returns one translation for each q.
                string text = HttpUtility.JavaScriptStringEncode(ServiceHost.MachineTranslate(target, query["q"] ?? ""));
                ServiceHost.Reply(context, 200, "application/json; charset=UTF-8", "{\"data\":{\"translations\":[{\"translatedText\":\"" + text + "\"}]}}");
                return;
            }
            ServiceHost.Reply(context, 404, "application/json", "{\"error\":{\"code\":404,\"message\":\"Not found\"}}");
        }
    }
}
