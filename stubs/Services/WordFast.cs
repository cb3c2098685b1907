// Stand-in for a Wordfast TM server, reached through the relay stand-in (stubs/WfRelay) over TCP
// on 127.0.0.1. Framing: request "<cmd> <length>\n<text>", answer "<status> <length>\n<reply>",
// UTF-8; status 1 is done, 2 refused. Text carries the connector's &'XX; escapes (Windows-1252
// codes), decoded on the way in; '&' and tabs are escaped again in replies.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

namespace Services
{
    internal class WordFast
    {
        private readonly ServiceHost host;
        private readonly TcpListener listener;

        public int Port => ((IPEndPoint)listener.LocalEndpoint).Port;

        public WordFast(ServiceHost host, int port)
        {
            this.host = host;
            listener = new TcpListener(IPAddress.Loopback, port);
        }

        public void Start()
        {
            listener.Start();
            new Thread(() =>
            {
                while (true)
                {
                    TcpClient client;
                    try
                    {
                        client = listener.AcceptTcpClient();
                    }
                    catch (Exception)
                    {
                        return;
                    }
                    new Thread(() => Session(client)) { IsBackground = true }.Start();
                }
            }) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            listener.Stop();
        }

        private void Session(TcpClient client)
        {
            using (client)
            using (Stream stream = client.GetStream())
            {
                bool loggedIn = false;
                string user = "";
                while (ReadRequest(stream, out int command, out string text))
                {
                    string reply = "";
                    bool done = true;
                    switch (command)
                    {
                        case 22:
                            // "user:pwd", or nothing when the server takes anonymous sessions.
                            loggedIn = text == "" ? host.Users.Count == 0 : host.Users.Contains(text);
                            user = text.Split(':')[0];
                            done = loggedIn;
                            break;
                        case 25:
                            loggedIn = false;
                            break;
                        default:
                            done = loggedIn && Run(command, Decode(text), user, out reply);
                            break;
                    }
                    byte[] body = Encoding.UTF8.GetBytes(reply);
                    byte[] head = Encoding.ASCII.GetBytes((done ? 1 : 2) + " " + body.Length + "\n");
                    stream.Write(head, 0, head.Length);
                    stream.Write(body, 0, body.Length);
                }
            }
        }

        private bool Run(int command, string text, string user, out string reply)
        {
            reply = "";
            switch (command)
            {
                case 5:
                    // Rows, best first: score with a percent sign and date, user, "0", languages, source, target.
                    StringBuilder rows = new StringBuilder();
                    foreach (TranslationMemory memory in host.TranslationMemories.Values.Where(m => m.Enabled))
                    {
                        foreach (var match in memory.Search(text, 50))
                        {
                            rows.Append(match.Value + "%" + DateTimeOffset.FromUnixTimeMilliseconds(match.Key.Modified).ToString("yyyyMMdd~HHmmss") + "\t" +
                                match.Key.User + "\t0\t" + memory.SourceLanguage + "\t" + Encode(match.Key.Source) + "\t" + memory.TargetLanguage + ",\t" + Encode(match.Key.Target) + "\r");
                        }
                    }
                    reply = string.Join("", rows.ToString().Split('\r').Where(r => r != "").OrderByDescending(r => int.Parse(r.Substring(0, r.IndexOf('%')))).Select(r => r + "\r"));
                    return true;
                case 10:
                    // time, initials, "0", source language, source, target language + ",", target.
                    string[] cells = text.Split('\t');
                    if (cells.Length < 7)
                    {
                        return false;
                    }
                    TranslationMemory target = host.TranslationMemories.Values.FirstOrDefault(m => m.SourceLanguage == cells[3] && m.TargetLanguage == cells[5].TrimEnd(','))
                        ?? host.TranslationMemories.Values.First();
                    target.Add(new TranslationUnit { Source = cells[4], Target = cells[6], User = cells[1] });
                    return true;
                case 35:
                    reply = string.Join(">", host.TranslationMemories.Values.Select(m => m.SourceLanguage + ">" + m.TargetLanguage));
                    return true;
                case 50:
                    reply = string.Join("", host.TranslationMemories.Keys.Select(name => name + "\r"));
                    return true;
            }
            return false;
        }

        private static bool ReadRequest(Stream stream, out int command, out string text)
        {
            command = 0;
            text = null;
            StringBuilder head = new StringBuilder();
            int b;
            while ((b = stream.ReadByte()) >= 0 && b != '\n')
            {
                head.Append((char)b);
            }
            string[] fields = head.ToString().Split(' ');
            if (b < 0 || fields.Length != 2 || !int.TryParse(fields[0], out command) || !int.TryParse(fields[1], out int length))
            {
                return false;
            }
            byte[] body = new byte[length];
            for (int read = 0; read < length;)
            {
                int n = stream.Read(body, read, length - read);
                if (n <= 0)
                {
                    return false;
                }
                read += n;
            }
            text = Encoding.UTF8.GetString(body);
            return true;
        }

        private static string Decode(string text)
        {
            return Regex.Replace(text, "&'([0-9A-Fa-f]{1,2});", m => Encoding.GetEncoding(1252).GetString(new[] { Convert.ToByte(m.Groups[1].Value, 16) }));
        }

        private static string Encode(string text)
        {
            return text.Replace("&", "&'26;").Replace("\t", "&'9;");
        }
    }
}
