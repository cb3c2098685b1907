// Stand-in for the outside services that the connectors call (see README, "Stand-ins").
using System;
using System.Threading;

namespace Services
{
    internal static class Program
    {
        /// <summary>
        /// Services.exe &lt;port&gt; [--key KEY]... [--user NAME:PASSWORD]... [--tm FILE.tsv] [--wordfast-port PORT]
        /// </summary>
        private static int Main(string[] args)
        {
            if (args.Length == 0 || !int.TryParse(args[0], out int port))
            {
                Console.Error.WriteLine("Services.exe <port> [--key KEY]... [--user NAME:PASSWORD]... [--tm FILE.tsv] [--wordfast-port PORT]");
                return 1;
            }
            int wordFastPort = Array.IndexOf(args, "--wordfast-port") is int at && at > 0 && at + 1 < args.Length ? int.Parse(args[at + 1]) : 0;
            ServiceHost host = new ServiceHost(port, wordFastPort);
            for (int i = 1; i + 1 < args.Length; i += 2)
            {
                switch (args[i])
                {
                    case "--key": host.Keys.Add(args[i + 1]); break;
                    case "--user": host.Users.Add(args[i + 1]); break;
                    case "--tm": host.TranslationMemories = TranslationMemory.Load(args[i + 1]); break;
                }
            }
            host.Start();
            Console.WriteLine("Services listening on " + host.BaseUrl + ", Wordfast server on 127.0.0.1:" + host.WordFastPort);
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
