using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Windows.Forms;
using ReferenceConnector;
using Services;

namespace BackEnd.Tests
{
    /// <summary>
    /// The Services stand-in, started once in-process on a free loopback port, with the
    /// environment variables that point the connectors at it; and the host's calls into 020.
    /// </summary>
    internal static class Stand
    {
        public const string Key = "TEST-KEY";

        public const string User = "alice";

        public const string Password = "secret";

        public const string RegistryRoot = "Software\\BackEnd.Tests";

        public static readonly ServiceHost Services = Start();

        private static ServiceHost Start()
        {
            ServiceHost host = new ServiceHost(FreePort());
            host.Keys.Add(Key);
            host.Users.Add(User + ":" + Password);
            host.TranslationMemories = TranslationMemory.Load(Path.Combine(Deployment.RepoRoot, "stubs", "Services", "units.tsv"));
            host.Start();
            Environment.SetEnvironmentVariable("GOOGLEAPICONNECTOR_URL", host.BaseUrl + "googleapi");
            Environment.SetEnvironmentVariable("GOOGLEMT_URL", host.BaseUrl + "googlemt");
            Environment.SetEnvironmentVariable("DEEPLCONNECTOR_URL", host.BaseUrl + "deepl");
            Environment.SetEnvironmentVariable("ZENNOVEL_URL", host.BaseUrl + "zennovel");
            Environment.SetEnvironmentVariable("MSTRANSLATORCONNECTOR_URL", host.BaseUrl + "mstranslator");
            return host;
        }

        public static int FreePort()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        /// <summary>
        /// Initialize(GenericTm, className) as the host calls it; null when nothing was loaded.
        /// </summary>
        public static ReferenceExtensionPrivate Load(string className)
        {
            _ = Services;
            ReferenceExtensionPrivate extension = new ReferenceExtensionPrivate();
            return extension.Initialize(ReferenceConnectorType.GenericTm, className) ? extension : null;
        }

        /// <summary>
        /// The connector class 020 created.
        /// </summary>
        public static string Loaded(ReferenceExtensionPrivate extension)
        {
            object connector = typeof(ReferenceExtensionPrivate).GetField("_tmBaseInterface", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(extension);
            return connector?.GetType().Name;
        }

        public static ReferenceConnectorTransactionStorage Storage(string connectionString = "", string source = null, string target = null)
        {
            ReferenceConnectorTransactionStorage storage = new ReferenceConnectorTransactionStorage();
            storage.TransactType = ReferenceConnectorType.GenericTm;
            storage.ConnectionString = connectionString;
            storage.SourceLanguage = source;
            storage.TargetLanguage = target;
            storage.RegistryRoot = RegistryRoot;
            return storage;
        }

        public static void Call(this ReferenceExtensionPrivate extension, ref ReferenceConnectorTransactionStorage storage, ReferenceConnectorSubTaskType subType)
        {
            storage.TransactSubType = (int)subType;
            extension.Process(ref storage);
        }

        /// <summary>
        /// Opens the connection and translates one text with GetSingleTranslation.
        /// </summary>
        public static ReferenceConnectorTransactionStorage Translate(this ReferenceExtensionPrivate extension, string connectionString, string source, string target, string text, bool batchMode = false)
        {
            ReferenceConnectorTransactionStorage storage = Storage(connectionString, source, target);
            storage.BatchMode = batchMode;
            extension.Call(ref storage, ReferenceConnectorSubTaskType.CreateConnectionContext);
            if (storage.Connected)
            {
                storage.SearchString = text;
                storage.SourceText = text;
                extension.Call(ref storage, ReferenceConnectorSubTaskType.GetSingleTranslation);
            }
            return storage;
        }

        /// <summary>
        /// The host's batch pre-translation: the list reset, one build per segment numbered from
        /// 0, the wait, then the busy status.
        /// </summary>
        public static void Batch(this ReferenceExtensionPrivate extension, ref ReferenceConnectorTransactionStorage storage, string[] texts)
        {
            extension.Call(ref storage, ReferenceConnectorSubTaskType.ResetTranslationList);
            for (int i = 0; i < texts.Length; i++)
            {
                storage.SourceSegmentNumber = i;
                storage.SearchString = texts[i];
                extension.Call(ref storage, ReferenceConnectorSubTaskType.BuildTranslationList);
            }
            extension.Call(ref storage, ReferenceConnectorSubTaskType.WaitOnTask);
            extension.Call(ref storage, ReferenceConnectorSubTaskType.IsPluginBusy);
        }

        /// <summary>
        /// Queues segment 0 a second time, then segments 10 to 16, and tells whether the connector
        /// finishes them all within thirty seconds.
        /// </summary>
        public static bool BatchAfterADuplicate(this ReferenceExtensionPrivate extension, ref ReferenceConnectorTransactionStorage storage, string text)
        {
            for (int i = 0; i < 8; i++)
            {
                storage.SourceSegmentNumber = i == 0 ? 0 : i + 9;
                storage.SearchString = text;
                extension.Call(ref storage, ReferenceConnectorSubTaskType.BuildTranslationList);
            }
            ReferenceConnectorTransactionStorage waiting = storage;
            return System.Threading.Tasks.Task.Run(() => extension.Call(ref waiting, ReferenceConnectorSubTaskType.WaitOnTask)).Wait(30000);
        }

        /// <summary>
        /// Runs a job that shows dialogs, driving each new dialog the way a user would: a WinForms
        /// timer finds it and hands it to the next step, which fills its fields and clicks.
        /// </summary>
        public static void WithDialogs(Action job, params Action<Form>[] steps)
        {
            int next = 0;
            Form handled = null;
            Timer timer = new Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                Form top = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible);
                if (top == null || top == handled || next >= steps.Length)
                {
                    return;
                }
                handled = top;
                // Run after the tick, so a message box the step opens is driven by later ticks.
                Action<Form> step = steps[next++];
                top.BeginInvoke(new Action(() => step(top)));
            };
            timer.Start();
            try
            {
                job();
            }
            finally
            {
                timer.Stop();
                timer.Dispose();
            }
        }

        public static void Set(this Form form, string name, string text)
        {
            form.Controls.Find(name, true).Single().Text = text;
        }

        public static void Tick(this Form form, string name)
        {
            ((CheckBox)form.Controls.Find(name, true).Single()).Checked = true;
        }

        public static void Press(this Form form, string name)
        {
            ((Button)form.Controls.Find(name, true).Single()).PerformClick();
        }
    }
}
