// Stand-in for the WelvoTia engine API that 014_ZennoVel calls (prefix /zennovel). Each token
// has its own engines; an initialising engine is running once its status has been read, a
// terminating one offline.
using System.Collections.Concurrent;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;

namespace Services
{
    internal class ZennoVel
    {
        /// <summary>name, src, trg, srcName, trgName, state when first asked for.</summary>
        private static readonly string[][] Engines =
        {
            new[] { "General", "en", "de", "English", "German", "running" },
            new[] { "Legal", "en", "fr", "English", "French", "offline" },
        };

        private readonly ServiceHost host;
        private readonly ConcurrentDictionary<string, string> states = new ConcurrentDictionary<string, string>();

        public ZennoVel(ServiceHost host)
        {
            this.host = host;
        }

        public void Handle(HttpListenerContext context, string path)
        {
            string[] parts = path.Trim('/').Split('/');
            if (parts[0] == "translate" && context.Request.HttpMethod == "POST")
            {
                string body = ServiceHost.ReadBody(context);
                Translate(context, Field(body, "auth"), Field(body, "engine"), Field(body, "str"));
                return;
            }
            string token = parts.Length > 1 ? parts[1] : "";
            if (!host.Keys.Contains(token))
            {
                ServiceHost.Reply(context, 401, "application/json", Wrap("error", "\"Invalid token\""));
                return;
            }
            if (parts[0] == "query" && parts.Length == 3 && parts[2] == "engines")
            {
                Reply(context, "engines", "{\"engines\":[" + string.Join(",", Engines.Select(e =>
                    "{\"name\":\"" + e[0] + "\",\"src\":\"" + e[1] + "\",\"trg\":\"" + e[2] + "\",\"srcName\":\"" + e[3] + "\",\"trgName\":\"" + e[4] + "\",\"stockengine\":\"true\"}")) + "]}");
                return;
            }
            string engine = parts.Length > 2 ? parts[parts.Length - 1] : "";
            if (!Engines.Any(e => e[0] == engine))
            {
                Reply(context, "error", "\"Unknown engine " + engine + "\"");
                return;
            }
            string key = token + "/" + engine;
            string state = states.GetOrAdd(key, Engines.First(e => e[0] == engine)[5]);
            if (parts[0] == "query" && parts.Length == 4 && parts[2] == "status")
            {
                // Reading the status of a moving engine lets it finish the move.
                states[key] = state == "initialising" ? "running" : state == "terminating" ? "offline" : state;
            }
            else if (parts[0] == "init" && parts.Length == 3)
            {
                state = states[key] = state == "offline" ? "initialising" : state;
            }
            else if (parts[0] == "shutdown" && parts.Length == 3)
            {
                state = states[key] = state == "running" ? "terminating" : state;
            }
            else
            {
                ServiceHost.Reply(context, 404, "application/json", Wrap("error", "\"Not found\""));
                return;
            }
            Reply(context, "status", "{\"state\":\"" + state + "\",\"engine\":\"" + engine + "\"}");
        }

        private void Translate(HttpListenerContext context, string token, string engine, string text)
        {
            if (!host.Keys.Contains(token ?? ""))
            {
                ServiceHost.Reply(context, 401, "application/json", Wrap("error", "\"Invalid token\""));
                return;
            }
            string[] found = Engines.FirstOrDefault(e => e[0] == engine);
            if (found == null)
            {
                Reply(context, "error", "\"Unknown engine " + engine + "\"");
                return;
            }
            string state = states.GetOrAdd(token + "/" + engine, found[5]);
            if (state != "running")
            {
                Reply(context, "status", "{\"state\":\"" + state + "\",\"engine\":\"" + engine + "\"}");
                return;
            }
            Reply(context, "translation", "{\"translationData\":[{\"src\":" + ServiceHost.JsonString(text) + ",\"trg\":" +
                ServiceHost.JsonString(ServiceHost.MachineTranslate(found[2], text)) + "}]}");
        }

        /// <summary>A string field of the flat JSON request body; null when absent.</summary>
        private static string Field(string json, string name)
        {
            Match match = Regex.Match(json, "\"" + name + "\":\"((?:[^\"\\\\]|\\\\.)*)\"");
            return match.Success ? Regex.Unescape(match.Groups[1].Value) : null;
        }

        private static string Wrap(string type, string body)
        {
            return "{\"response\":{\"type\":\"" + type + "\",\"body\":" + body + "}}";
        }

        private static void Reply(HttpListenerContext context, string type, string body)
        {
            ServiceHost.Reply(context, 200, "application/json", Wrap(type, body));
        }
    }
}
