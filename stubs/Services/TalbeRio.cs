// Stand-in for the TalbeRio TM Server v5 that 009_FenmeTro calls (prefix /talberio, then
// /tms/service/v2/<operation>, JSON over POST): log-in with tickets, search and update.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Security;
using Newtonsoft.Json.Linq;

namespace Services
{
    internal class TalbeRio
    {
        private class Ticket
        {
            public TranslationMemory Memory;
            public string User;
            public bool ReadOnly;
            public DateTime Expires;
        }

        private readonly ServiceHost host;
        private readonly ConcurrentDictionary<string, Ticket> tickets = new ConcurrentDictionary<string, Ticket>();

        public TalbeRio(ServiceHost host)
        {
            this.host = host;
        }

        public void Handle(HttpListenerContext context, string path)
        {
            if (!path.StartsWith("/tms/service/v2/") || context.Request.HttpMethod != "POST")
            {
                ServiceHost.Reply(context, 404, "text/plain", "Not found");
                return;
            }
            JObject request = JObject.Parse(ServiceHost.ReadBody(context));
            string operation = path.Substring("/tms/service/v2/".Length);
            if (operation == "login")
            {
                Reply(context, Login(request));
                return;
            }
            if (!tickets.TryGetValue((string)request["securityTicket"] ?? "", out Ticket ticket) || ticket.Expires < DateTime.UtcNow)
            {
                Reply(context, Error(7, "Invalid or expired security ticket"));
                return;
            }
            switch (operation)
            {
                case "search":
                    // Queries and stored units are both XML-escaped text, compared as they are.
                    JArray segments = new JArray(ticket.Memory.Search((string)request["query"] ?? "", 50).Select(m => new JObject
                    {
                        ["id"] = m.Key.GetHashCode().ToString(),
                        ["source"] = m.Key.Source,
                        ["target"] = m.Key.Target,
                        ["creationUser"] = m.Key.User,
                        ["creationDate"] = m.Key.Modified,
                        ["modificationUser"] = m.Key.User,
                        ["modificationDate"] = m.Key.Modified,
                        ["attributes"] = new JArray(m.Key.Attributes.Select(a => new JObject { ["name"] = a.Key, ["value"] = a.Value })),
                    }));
                    Reply(context, new JObject { ["resultNum"] = segments.Count, ["segments"] = segments });
                    return;
                case "update":
                    if (ticket.ReadOnly)
                    {
                        Reply(context, Error(9, "The TM is read-only without its update passcode"));
                        return;
                    }
                    JObject segment = (JObject)request["segment"];
                    TranslationUnit unit = new TranslationUnit { Source = (string)segment["source"], Target = (string)segment["target"], User = ticket.User };
                    foreach (JToken attribute in (JArray)segment["attributes"] ?? new JArray())
                    {
                        unit.Attributes.Add(new KeyValuePair<string, string>((string)attribute["name"], (string)attribute["value"]));
                    }
                    ticket.Memory.Add(unit);
                    Reply(context, new JObject { ["returnCode"] = 0, ["success"] = true, ["message"] = "Translation unit stored" });
                    return;
            }
            ServiceHost.Reply(context, 404, "text/plain", "Not found");
        }

        private JObject Login(JObject request)
        {
            string user = (string)request["username"];
            if (!host.Users.Contains(user + ":" + (string)request["password"]))
            {
                return Error(1, "Invalid user name or password");
            }
            if (!host.TranslationMemories.TryGetValue((string)request["tmLocation"] ?? "", out TranslationMemory memory))
            {
                return Error(3, "Invalid TM");
            }
            if (!memory.Enabled)
            {
                return Error(6, "The TM is disabled");
            }
            string id = Guid.NewGuid().ToString("N");
            bool readOnly = memory.UpdatePasscode != "" && (string)request["tmUpdatePasscode"] != memory.UpdatePasscode;
            tickets[id] = new Ticket { Memory = memory, User = user, ReadOnly = readOnly, Expires = DateTime.UtcNow + host.TicketLifetime };
            return new JObject
            {
                ["returnCode"] = 0, ["success"] = true, ["sourceLanguage"] = memory.SourceLanguage, ["targetLanguage"] = memory.TargetLanguage,
                ["securityTicket"] = id, ["time_ms"] = 1, ["readOnly"] = readOnly, ["version"] = "5.0", ["errorMessage"] = null,
            };
        }

        private static JObject Error(int code, string message)
        {
            return new JObject { ["returnCode"] = code, ["success"] = false, ["errorMessage"] = message };
        }

        private static void Reply(HttpListenerContext context, JObject reply)
        {
            ServiceHost.Reply(context, 200, "application/json; charset=utf-8", reply.ToString(Newtonsoft.Json.Formatting.None));
        }
    }
}
