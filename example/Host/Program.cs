/*
 * Drives the plug-in libraries from the command line the way the host application calls them. Main
 * checks the verb and argument count, then hands the arguments to one handler per library family.
 * Reference-connector jobs go through Call, which writes the subtask number into one transaction
 * storage and passes it by ref to Process, so each step reads what earlier steps left there. Each
 * handler prints the fields it gets back and returns an exit code: 0 done, 1 usage, 2 no connector
 * found, 3 connection or operation failed.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CatUtilLib;
using GlossaryExtension;
using InternalEventAPIExtension;
using OfficeSpellchecker;
using ReferenceConnector;
using WebView2Control;

namespace Host
{
    /// <summary>
    /// The host application's part, and no more: creates the COM-visible classes the host would
    /// create, makes the calls the host makes, and prints what comes back.
    /// </summary>
    internal static class Program
    {
        private const string Usage =
            "Host.exe new [<Class> [<src> <tgt> [\"<connection string>\"]]]\n" +
            "Host.exe translate <Class> \"<connection string>\" <src> <tgt> <text>...\n" +
            "Host.exe batch <Class> \"<connection string>\" <src> <tgt> <text>...\n" +
            "Host.exe configure\n" +
            "Host.exe insert <file.po> | extract <file.pohtml|file.po>\n" +
            "Host.exe render <layout.xml> [<resource folder>] | setup\n" +
            "Host.exe glossary <Class> <glossary.tsv> <text>\n" +
            "Host.exe tbx <file.tbx> | album <image>... | tminfo (<file> <src> <tgt>)... | glossedit (<src> <tgt>)...\n" +
            "Host.exe spell <language id> <word>...\n" +
            "Host.exe web <title> <message id> <url> [close]";

        /// <summary>
        /// Where connectors keep their settings under HKEY_CURRENT_USER.
        /// </summary>
        private const string RegistryRoot = "Software\\Contoso Labs\\Catalyst 2023";

        [STAThread]
        private static int Main(string[] args)
        {
            // Counts include the verb. "new" accepts 1, 2, 4 or 5 arguments but never 3, since a
            // source language needs its target. translate and batch need at least one text after
            // the class, connection string, source and target. A failed guard falls to the usage
            // text.
            switch (args.FirstOrDefault())
            {
                case "new" when args.Length <= 5 && args.Length != 3:
                case "translate" when args.Length >= 6:
                case "batch" when args.Length >= 6:
                    return Reference(args);
                case "configure":
                    // Opens the configuration for the generic TM type without initializing any
                    // connector first.
                    new ReferenceExtensionPrivate().Configure(ReferenceConnectorType.GenericTm);
                    return 0;
                case "insert" when args.Length == 2:
                case "extract" when args.Length == 2:
                case "render" when args.Length >= 2:
                // "setup" has no count check; it loads the renderer plug-in and opens its
                // configuration.
                case "setup":
                    return InternalEvents(args);
                case "glossary" when args.Length == 4:
                    return Glossary(args);
                case "tbx" when args.Length == 2:
                case "album" when args.Length >= 2:
                // Example: "tminfo a.tm en de" has 4 arguments and 4 % 3 == 1, so it is one
                // triple; "glossedit cat chat" has 3, which is odd, so it is one pair. A trailing
                // partial group fails the guard.
                case "tminfo" when args.Length >= 4 && args.Length % 3 == 1:
                case "glossedit" when args.Length >= 3 && args.Length % 2 == 1:
                    return Library(args);
                case "spell" when args.Length >= 3:
                    return Spell(args);
                case "web" when args.Length >= 4:
                    return Web(args);
                default:
                    Console.Error.WriteLine(Usage);
                    return 1;
            }
        }

        /// <summary>
        /// The reference-connector jobs, through ReferenceExtensionPrivate as the host calls it.
        /// </summary>
        private static int Reference(string[] args)
        {
            // With no class named, 020 shows its picker (a null name, as the host passes).
            string className = args.Length > 1 ? args[1] : null;
            ReferenceExtensionPrivate extension = new ReferenceExtensionPrivate();
            // A false Initialize ends with exit code 2 before any storage is built.
            if (!extension.Initialize(ReferenceConnectorType.GenericTm, className))
            {
                Console.WriteLine("No reference connector was found for " + (className ?? "the selection"));
                return 2;
            }
            ReferenceConnectorTransactionStorage storage = new ReferenceConnectorTransactionStorage();
            storage.TransactType = ReferenceConnectorType.GenericTm;
            storage.ConnectorClassName = className;
            // These fields are set once and stay on the storage for every later call in this run.
            storage.RegistryRoot = RegistryRoot;
            if (args[0] == "new")
            {
                // With fewer than four arguments the language fields are left unset here.
                if (args.Length > 3)
                {
                    storage.SourceLanguage = args[2];
                    storage.TargetLanguage = args[3];
                }
                // The resulting ConnectionString is printed, since translate and batch take a
                // connection string as their third argument.
                storage.ConnectionString = args.Length > 4 ? args[4] : "";
                Call(extension, ref storage, ReferenceConnectorSubTaskType.CreateNewConnection);
                Console.WriteLine("Connected: " + storage.Connected);
                Console.WriteLine("ConnectionString: " + storage.ConnectionString);
                PrintError(storage);
                // Exit 3 when Connected is false after the call.
                return storage.Connected ? 0 : 3;
            }
            storage.ConnectionString = args[2];
            storage.SourceLanguage = args[3];
            storage.TargetLanguage = args[4];
            // The host pre-translates in batch mode: connectors then wait for their engine and
            // report in ErrorMsg instead of a message box.
            storage.BatchMode = args[0] == "batch";
            Call(extension, ref storage, ReferenceConnectorSubTaskType.CreateConnectionContext);
            Console.WriteLine("Connected: " + storage.Connected);
            PrintError(storage);
            if (!storage.Connected)
            {
                return 3;
            }
            // Everything after the target language is a separate segment.
            string[] texts = args.Skip(5).ToArray();
            if (args[0] == "batch")
            {
                Batch(extension, ref storage, texts);
                return 0;
            }
            foreach (string text in texts)
            {
                storage.SearchString = text;
                storage.SourceText = text;
                // Cleared first so a segment with no match prints an empty target instead of the
                // previous segment's result.
                storage.TargetText = "";
                storage.TranslationCount = 0;
                Call(extension, ref storage, ReferenceConnectorSubTaskType.GetSingleTranslation);
                Console.WriteLine("Source: " + text);
                Console.WriteLine("TargetText: " + (storage.TranslationCount > 0 ? storage.TargetText : ""));
                PrintError(storage);
                // Reset before the fuzzy search so it uses this segment, and a count left by the
                // single lookup is not taken as the fuzzy hit count; the threshold passed is 50.
                storage.SearchString = text;
                storage.FuzzyThreshold = 50;
                storage.TranslationCount = 0;
                Call(extension, ref storage, ReferenceConnectorSubTaskType.GetFuzzyTranslations);
                // Read once, since each GetFuzzyTranslationAtIndex call writes its result back
                // into the same storage.
                int count = storage.TranslationCount;
                for (int i = 0; i < count; i++)
                {
                    // TranslationNumber is zero-based; the printed match number adds 1.
                    storage.TranslationNumber = i;
                    Call(extension, ref storage, ReferenceConnectorSubTaskType.GetFuzzyTranslationAtIndex);
                    Console.WriteLine("Match " + (i + 1) + ": " + storage.PercentageMatch + "% " + storage.SourceText + " => " + storage.TargetText);
                }
            }
            return 0;
        }

        /// <summary>
        /// The IReferenceConnectorExtension2 path: the segments are queued, waited on, then read
        /// back from the connector's map with the errors it kept. Other connectors translate each
        /// segment alone.
        /// </summary>
        private static void Batch(ReferenceExtensionPrivate extension, ref ReferenceConnectorTransactionStorage storage, string[] texts)
        {
            // Under Mono each queued request may hold one pool thread while it waits for
            // another, so the pool's ceiling gives every request its second thread.
            storage.MinThreads = Math.Max(2, texts.Length + 2);
            // Example: 3 segments give MinThreads 5 and MaxThreads 8; 10 segments give 12 and 22.
            // The floors of 2 and 8 only matter for very short batches.
            storage.MaxThreads = Math.Max(8, 2 * texts.Length + 2);
            // The pool size is sent before the list is reset and built, so it is in place when
            // segments are queued.
            Call(extension, ref storage, ReferenceConnectorSubTaskType.SetThreadPoolSize);
            Call(extension, ref storage, ReferenceConnectorSubTaskType.ResetTranslationList);
            for (int i = 0; i < texts.Length; i++)
            {
                // Segment numbers are zero-based; the read-back loop below sets the same numbers
                // for the same texts.
                storage.SourceSegmentNumber = i;
                storage.SearchString = texts[i];
                storage.SourceText = texts[i];
                Call(extension, ref storage, ReferenceConnectorSubTaskType.BuildTranslationList);
            }
            // The busy flag is only printed; WaitOnTask follows whatever it reports.
            Call(extension, ref storage, ReferenceConnectorSubTaskType.IsPluginBusy);
            Console.WriteLine("Busy: " + storage.PluginIsBusy);
            Call(extension, ref storage, ReferenceConnectorSubTaskType.WaitOnTask);
            for (int i = 0; i < texts.Length; i++)
            {
                storage.SourceSegmentNumber = i;
                storage.SearchString = texts[i];
                storage.SourceText = texts[i];
                storage.TargetText = "";
                // A connector without the batch calls leaves the count as it is, and is asked for
                // each segment alone.
                storage.TranslationCount = -1;
                Call(extension, ref storage, ReferenceConnectorSubTaskType.GetTranslationCount);
                // Still -1 means the batch calls went unanswered, so the single lookup runs; 0
                // leaves TargetText empty; above 0 reads the map entry.
                if (storage.TranslationCount < 0)
                {
                    Call(extension, ref storage, ReferenceConnectorSubTaskType.GetSingleTranslation);
                }
                else if (storage.TranslationCount > 0)
                {
                    Call(extension, ref storage, ReferenceConnectorSubTaskType.GetFuzzyTranslationFromMap);
                }
                Console.WriteLine("Segment " + i + ": " + texts[i] + " => " + storage.TargetText);
            }
            Call(extension, ref storage, ReferenceConnectorSubTaskType.HasErrors);
            Call(extension, ref storage, ReferenceConnectorSubTaskType.ErrorCount);
            Console.WriteLine("HasErrors: " + storage.HasErrors + ", ErrorCount: " + storage.ErrorCount);
            // Without errors the per-error loop is skipped.
            if (!storage.HasErrors)
            {
                return;
            }
            // SourceSegmentNumber doubles as the error index here; the segment number printed is
            // whatever GetError leaves in it.
            for (int i = 0; i < storage.ErrorCount; i++)
            {
                ReferenceConnectorTransactionStorage error = storage;
                error.SourceSegmentNumber = i;
                error.ErrorMsg = "";
                Call(extension, ref error, ReferenceConnectorSubTaskType.GetError);
                if (!string.IsNullOrEmpty(error.ErrorMsg))
                {
                    Console.WriteLine("Error in segment " + error.SourceSegmentNumber + ": " + error.ErrorMsg);
                }
            }
        }

        /// <summary>
        /// The internal-event jobs: InternalEvent as the host calls it, which refuses plug-ins not
        /// signed with the vendor's key; then the plug-in class, called as InternalEvent.Process
        /// calls it behind that check.
        /// </summary>
        private static int InternalEvents(string[] args)
        {
            bool fileIO = args[0] == "insert" || args[0] == "extract";
            InternalEventType type = fileIO ? InternalEventType.FileIO : InternalEventType.Render;
            // Initialize's result is only printed; the plug-in below is loaded whether or not it
            // passed.
            Console.WriteLine("InternalEvent.Initialize(" + type + "): " + new InternalEvent().Initialize(type));
            // insert and extract use one plug-in assembly and class, while render and setup use
            // the other, both from the plug-in directory; CreateInstance's true makes the
            // class-name match ignore case.
            string plugin = Path.Combine(InternalEventAPIExtension.PluginHelpers.GetPluginDirectory(), fileIO ? "CylaDor.dll" : "CatAndroidRenderer.dll");
            IBase extension = (IBase)InternalEventAPIExtension.PluginHelpers.LoadPlugin(plugin).CreateInstance(fileIO ? "CylaDor.FileIOPlugin" : "CatAndroidRenderer.CatAndroidRenderer", true);
            if (args[0] == "setup")
            {
                // setup returns before any storage is made, so OnConfigure gets no transaction.
                extension.OnConfigure();
                return 0;
            }
            InternalEventAPITransactionStorage storage = new InternalEventAPITransactionStorage();
            storage.TransactType = type;
            // The renderer splits paths on backslashes, as the host gives them.
            storage.FileName = fileIO ? Path.GetFullPath(args[1]) : Path.GetFullPath(args[1]).Replace('/', '\\');
            // InternalEvent.Process puts a try round the same call.
            try
            {
                switch (args[0])
                {
                    case "insert":
                        storage.TransactSubType = (int)FileIOSubtaskType.OnInsert;
                        ((IFileIO)extension).OnInsert(ref storage);
                        break;
                    case "extract":
                        storage.TransactSubType = (int)FileIOSubtaskType.OnExtract;
                        ((IFileIO)extension).OnExtract(ref storage);
                        break;
                    default:
                        storage.TransactSubType = (int)RenderSubtaskType.GetRender;
                        // The optional third argument is the resource folder, converted like the
                        // layout path; without it an empty string is passed.
                        storage.SourceText = args.Length > 2 ? Path.GetFullPath(args[2]).Replace('/', '\\') : "";
                        storage.HasFeedback = true;
                        ((IRenderer)extension).GetRendering(ref storage);
                        Console.WriteLine("FileName: " + storage.FileName);
                        break;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("Failed: " + e.Message);
                return 3;
            }
            Console.WriteLine("NewFileName: " + storage.NewFileName);
            // Feedback is printed only for insert and extract, and only when the plug-in set
            // HasFeedback; a render sets HasFeedback itself but prints no feedback lines.
            foreach (string feedback in storage.HasFeedback && fileIO ? storage.FeedbackArray : new string[0])
            {
                Console.WriteLine("Feedback: " + feedback);
            }
            return 0;
        }

        /// <summary>
        /// A glossary lookup through GlossaryPrivate: the four subtypes, then Configure.
        /// </summary>
        private static int Glossary(string[] args)
        {
            GlossaryPrivate glossary = new GlossaryPrivate();
            if (!glossary.Initialize(GlossaryExtensionType.GenericGlossary, args[1]))
            {
                Console.WriteLine("No glossary connector was found for " + args[1]);
                return 2;
            }
            GenericGlossaryTransactionStorage storage = new GenericGlossaryTransactionStorage();
            storage.TransactType = GlossaryExtensionType.GenericGlossary;
            // args[1] names the connector class, and args[2] is the glossary file, made absolute
            // as the connection string.
            storage.ConnectorClassName = args[1];
            storage.ConnectionString = Path.GetFullPath(args[2]);
            storage.SearchString = args[3];
            // The three subtypes run in this order on one storage, so the count read after the
            // loop comes from the last, GetGlossaryHitsCount.
            foreach (GenericGlossarySubTaskType subType in new[] { GenericGlossarySubTaskType.CreateNewGlossaryConnection, GenericGlossarySubTaskType.CreateGlossaryConnection, GenericGlossarySubTaskType.GetGlossaryHitsCount })
            {
                storage.TransactSubType = (int)subType;
                glossary.Process(ref storage);
                Console.WriteLine(subType + ": handled " + storage.OperationHandled + ", connected " + storage.Connected);
            }
            int count = storage.TranslationCount;
            Console.WriteLine("Hits: " + count);
            for (int i = 0; i < count; i++)
            {
                storage.TransactSubType = (int)GenericGlossarySubTaskType.GetGlossaryHit;
                storage.TranslationNumber = i;
                glossary.Process(ref storage);
                Console.WriteLine("Hit " + (i + 1) + ": " + storage.SourceText + " => " + storage.TargetText);
            }
            // The configuration dialog opens at the end whether or not any hits were found.
            glossary.Configure(GlossaryExtensionType.GenericGlossary);
            return 0;
        }

        /// <summary>
        /// The library 005 as the host calls it: a TBX file, the thumbnail album, the TM info
        /// dialog and the glossary-edit dialog.
        /// </summary>
        private static int Library(string[] args)
        {
            switch (args[0])
            {
                case "tbx":
                    TbxLoader tbx = new TbxLoader();
                    bool loaded = tbx.Load(args[1]);
                    Console.WriteLine("Loaded: " + loaded);
                    if (!loaded)
                    {
                        return 3;
                    }
                    string[] languages = null;
                    // Languages and the row count come back through ref parameters; row indexes
                    // run from 0 to the count minus one.
                    tbx.GetTbxLanguages(ref languages);
                    Console.WriteLine("Languages: " + string.Join("\t", languages));
                    int rows = 0;
                    tbx.GetPairsCount(ref rows);
                    for (int i = 0; i < rows; i++)
                    {
                        string[] terms = null;
                        tbx.GetTbxTerms(i, ref terms);
                        Console.WriteLine("Row " + i + ": " + string.Join("\t", terms));
                    }
                    return 0;
                case "album":
                    using (ThumbnailsInterface album = new ThumbnailsInterface())
                    {
                        IntPtr handle = IntPtr.Zero;
                        // CreateForm hands back a window handle, which is turned into the Form
                        // below to show and watch it.
                        album.CreateForm(ref handle);
                        album.PreCacheImages();
                        for (int i = 1; i < args.Length; i++)
                        {
                            // The 1-based argument position is passed both as the second and as
                            // the last argument, along with the file name.
                            album.CacheImage(File.ReadAllBytes(args[i]), (ulong)i, 0, Path.GetFileName(args[i]), "Bitmap", "album", i);
                        }
                        album.PostCacheImages();
                        Form window = (Form)Control.FromHandle(handle);
                        window.Show();
                        int location = 0, segment = 0;
                        string text = "";
                        // The host polls for the user's click while the window is open.
                        while (window.Visible && !album.ImageClickedByUser(ref location, ref segment, ref text))
                        {
                            Application.DoEvents();
                            System.Threading.Thread.Sleep(20);
                        }
                        // Closing the window without a click prints location and segment 0 and an
                        // empty text.
                        Console.WriteLine("Clicked: " + text + " (location " + location + ", first segment " + segment + ")");
                        album.CloseForm();
                    }
                    return 0;
                case "tminfo":
                    TmInfo info = new TmInfo();
                    // Arguments are taken in triples of file, source and target; the Main guard
                    // has already ruled out a partial triple.
                    for (int i = 1; i + 2 < args.Length; i += 3)
                    {
                        info.AddTmLanguagePair(new TmLanguagePairShared { _File = args[i], _Source = args[i + 1], _Target = args[i + 2] });
                    }
                    Console.WriteLine("OK: " + info.ShowDialog() + ", help asked: " + info.UserAskedForHelp());
                    return 0;
                default:
                    SuppGlossEdit edit = new SuppGlossEdit();
                    for (int i = 1; i + 1 < args.Length; i += 2)
                    {
                        edit.AddGlosssWordPair(new GlossWordPairShared { _Source = args[i], _Target = args[i + 1] });
                    }
                    bool cancelled = false;
                    edit.ShowDialog(ref cancelled);
                    Console.WriteLine("Cancelled: " + cancelled);
                    GlossWordPairShared pair = new GlossWordPairShared();
                    // Results are read with GetFirstEditResult, then GetEditResult, until one
                    // returns false; none are printed if the first returns false.
                    for (bool more = edit.GetFirstEditResult(ref pair); more; more = edit.GetEditResult(ref pair))
                    {
                        Console.WriteLine(pair._Source + " => " + pair._Target);
                    }
                    return 0;
            }
        }

        /// <summary>
        /// Spelling through Word, as the host drives OfficeSpellcheckerImpl.
        /// </summary>
        private static int Spell(string[] args)
        {
            OfficeSpellcheckerImpl speller = new OfficeSpellcheckerImpl();
            Console.WriteLine("Init: " + speller.InitWordSpellCheck());
            // The dictionary buffer holds 20 entries, and only the first count returned are
            // printed.
            string[] dictionaries = new string[20];
            int count = speller.GetDictionaryList(ref dictionaries);
            Console.WriteLine("Dictionaries: " + string.Join(", ", dictionaries.Take(count)));
            if (count > 0)
            {
                Console.WriteLine("HasDictionary(" + dictionaries[0] + "): " + speller.HasDictionary(dictionaries[0]));
            }
            Console.WriteLine("HasDictionaryID(" + args[1] + "): " + speller.HasDictionaryID(args[1]));
            foreach (string word in args.Skip(2))
            {
                string[] suggestions = new string[10];
                bool correct = speller.CheckSpelling(word, args[1], false);
                // Suggestions are fetched only for misspelled words; a returned count above 10 is
                // clipped to the buffer length when printing.
                int found = correct ? 0 : speller.GetSpellSuggestions(word, args[1], ref suggestions);
                Console.WriteLine(word + ": " + (correct ? "correct" : "misspelled; suggestions: " + string.Join(", ", suggestions.Take(Math.Min(found, suggestions.Length)))));
            }
            Console.WriteLine("Quit: " + speller.QuitWordSpellCheck());
            return 0;
        }

        /// <summary>
        /// The User32 stand-in's record of the messages PostMessage was given.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("User32.dll")]
        private static extern int LastPostedMessage();

        /// <summary>
        /// A web page in the window 021 shows over a host window; closed by the user, or with
        /// "close" by the host through CloseWebView after three seconds.
        /// </summary>
        private static int Web(string[] args)
        {
            WebView2Interface web = new WebView2Interface();
            web.SetTitle(args[1]);
            // int.Parse throws FormatException for a non-numeric id before any window is made.
            web.SetUserClosedMsgID(int.Parse(args[2]));
            // The parent form is never shown; reading Handle creates its native window so there is
            // a window handle to pass to Navigate.
            using (Form parent = new Form())
            {
                web.Navigate(args[3], parent.Handle);
                Form window = Application.OpenForms.OfType<WebViewForm>().Last();
                Console.WriteLine("Shown: " + window.Text);
                DateTime closeAt = DateTime.Now.AddSeconds(3);
                while (window.Visible)
                {
                    // Any fifth argument, not only the word close, triggers the close after 3
                    // seconds, and CloseWebView is then called on each 20 ms pass until the window
                    // is no longer visible.
                    if (args.Length > 4 && DateTime.Now > closeAt)
                    {
                        web.CloseWebView();
                    }
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(20);
                }
            }
            Console.WriteLine("Closed; last message posted to the host: " + LastPostedMessage());
            return 0;
        }

        /// <summary>
        /// Every reference-connector step goes through here: the subtask number is written into the
        /// storage, and Process receives it by ref, so its outputs are what the caller reads next.
        /// </summary>
        private static void Call(ReferenceExtensionPrivate extension, ref ReferenceConnectorTransactionStorage storage, ReferenceConnectorSubTaskType subType)
        {
            storage.TransactSubType = (int)subType;
            extension.Process(ref storage);
        }

        private static void PrintError(ReferenceConnectorTransactionStorage storage)
        {
            // Only a non-empty ErrorMsg is printed.
            if (!string.IsNullOrEmpty(storage.ErrorMsg))
            {
                Console.WriteLine("ErrorMsg: " + storage.ErrorMsg);
            }
        }
    }
}
