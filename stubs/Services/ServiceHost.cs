// Stand-in for the outside services: one HttpListener on 127.0.0.1, each API under its own prefix.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace Services
{
    public class ServiceHost : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly Dictionary<string, Action<HttpListenerContext, string>> apis = new Dictionary<string, Action<HttpListenerContext, string>>();

        /// <summary>The API keys and tokens it accepts.</summary>
        public HashSet<string> Keys { get; } = new HashSet<string>();

        /// <summary>The users it accepts, as NAME:PASSWORD.</summary>
        public HashSet<string> Users { get; } = new HashSet<string>();

        /// <summary>The translation memories of the TM servers (see TranslationMemory.Load).</summary>
        public Dictionary<string, TranslationMemory> TranslationMemories { get; set; } = TranslationMemory.Load(null);

        /// <summary>How long a TM server's security ticket stays valid.</summary>
        public TimeSpan TicketLifetime { get; set; } = TimeSpan.FromMinutes(30);

        public string BaseUrl { get; }

        /// <summary>The Wordfast server's TCP port, on 127.0.0.1.</summary>
        public int WordFastPort => wordFast.Port;

        private readonly WordFast wordFast;

        public ServiceHost(int port, int wordFastPort = 0)
        {
            wordFast = new WordFast(this, wordFastPort);
            BaseUrl = "http://127.0.0.1:" + port + "/";
            listener.Prefixes.Add(BaseUrl);
            apis["/googleapi"] = new GoogleApi(this).Handle;
            apis["/googlemt"] = GoogleMt.Handle;
            apis["/deepl"] = new DeepL(this).Handle;
            apis["/lorvilio"] = new LorviLio(this).Handle;
            apis["/zennovel"] = new ZennoVel(this).Handle;
            apis["/mstranslator"] = new MSTranslator(this).Handle;
            apis["/promt"] = new Promt(this).Handle;
            apis["/talberio"] = new TalbeRio(this).Handle;
        }

        public void Start()
        {
            listener.Start();
            wordFast.Start();
            new Thread(Listen) { IsBackground = true }.Start();
        }

        public void Dispose()
        {
            listener.Close();
            wordFast.Stop();
        }

        private void Listen()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                // Own threads, not the pool: a connector in the same process may limit the pool.
                new Thread(() => Serve(context)) { IsBackground = true }.Start();
            }
        }

        private void Serve(HttpListenerContext context)
        {
            string path = context.Request.Url.AbsolutePath;
            try
            {
                foreach (KeyValuePair<string, Action<HttpListenerContext, string>> api in apis)
                {
                    if (path == api.Key || path.StartsWith(api.Key + "/"))
                    {
                        api.Value(context, path.Substring(api.Key.Length));
                        return;
                    }
                }
                Reply(context, 404, "text/plain", "Not found");
            }
            catch (Exception e)
            {
                Reply(context, 500, "text/plain", e.Message);
            }
        }

        /// <summary>The plain MT stand-in: the source text, tags kept, after the target language code.</summary>
        public static string MachineTranslate(string targetLanguage, string text)
        {
            // Unlike a real machine translation service, nothing is translated here, so tests can
            // only check the language prefix and that the text came back unchanged; for example,
            // "de" and "Hello <b>x</b>" give "[de] Hello <b>x</b>".
            return "[" + targetLanguage + "] " + text;
        }

        /// <summary>A JSON string literal, escaping only what JSON requires (tags stay as they are).</summary>
        public static string JsonString(string text)
        {
            StringBuilder json = new StringBuilder("\"");
            foreach (char c in text)
            {
                if (c == '"' || c == '\\')
                {
                    json.Append('\\').Append(c);
                }
                else if (c < ' ')
                {
                    json.Append("\\u").Append(((int)c).ToString("x4"));
                }
                else
                {
                    json.Append(c);
                }
            }
            return json.Append('"').ToString();
        }

        public static string ReadBody(HttpListenerContext context)
        {
            using (StreamReader reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
            {
                return reader.ReadToEnd();
            }
        }

        public static void Reply(HttpListenerContext context, int status, string contentType, string body)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(body);
            context.Response.StatusCode = status;
            context.Response.ContentType = contentType;
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }
    }
}
