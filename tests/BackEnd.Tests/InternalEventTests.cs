/*
 * Tests the FileIO and Render plug-ins, first through the InternalEvent loader, which refuses
 * them, and then by loading each DLL directly and calling its interface methods. Each instance
 * copies the data folder into a fresh temp directory so files can be rewritten freely. Dispose
 * deletes that directory and the renderer's ini written by the setup test. The PO tests round-trip
 * gettext files through HTML with OnInsert and OnExtract. The renderer tests check PNG size, reuse
 * of a cached PNG when layout, strings and screen are unchanged, and the screen setting read from
 * the ini.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using InternalEventAPIExtension;
using Xunit;

namespace BackEnd.Tests
{
    /// <summary>
    /// 013's InternalEvent, and behind its signature check the plug-ins 003 and 004 called the way
    /// InternalEvent.Process calls them.
    /// </summary>
    public class InternalEventTests : IDisposable
    {
        /// <summary>
        /// A new Guid per instance means each test gets its own folder, since xUnit builds a new
        /// class instance for every test.
        /// </summary>
        private readonly string work = Path.Combine(Path.GetTempPath(), "backend-ie-" + Guid.NewGuid().ToString("N"));

        public InternalEventTests()
        {
            // Restores the default deployment root, which ReferenceConnectorTests switches to an
            // empty folder, so PluginFolder and GetPluginDirectory resolve to the deployed
            // plug-ins.
            Deployment.Use();
            Directory.CreateDirectory(work);
            foreach (string file in Directory.GetFiles(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data")))
            {
                File.Copy(file, Path.Combine(work, Path.GetFileName(file)));
            }
        }

        public void Dispose()
        {
            Directory.Delete(work, true);
            // File.Delete does not throw for a missing file, so this cleanup also works after
            // tests that never wrote the ini.
            File.Delete(RendererIni);
        }

        private static string PluginFolder => Path.Combine(Deployment.Public, "Alchemy Software", "Catalyst 2023", "Plugin");

        private static string RendererIni => Path.Combine(PluginFolder, "CatAndroidRenderer.dll.ini");

        /// <summary>
        /// Creates the named type with case ignored, going straight to the DLL and skipping
        /// InternalEvent's signature check. The as-cast gives null if the instance does not
        /// implement T.
        /// </summary>
        private static T Plugin<T>(string file, string type) where T : class
        {
            string folder = InternalEventAPIExtension.PluginHelpers.GetPluginDirectory();
            return InternalEventAPIExtension.PluginHelpers.LoadPlugin(Path.Combine(folder, file)).CreateInstance(type, true) as T;
        }

        private static InternalEventAPITransactionStorage Storage(InternalEventType type, int subType, string fileName)
        {
            InternalEventAPITransactionStorage storage = new InternalEventAPITransactionStorage();
            storage.TransactType = type;
            storage.TransactSubType = subType;
            storage.FileName = fileName;
            return storage;
        }

        [Fact]
        public void InternalEventRefusesPluginsNotSignedByTheVendor()
        {
            InternalEvent loader = new InternalEvent();
            // The DLL is present, so the false results from Initialize come from the refusal and
            // not from a missing file.
            Assert.True(File.Exists(Path.Combine(PluginFolder, "CylaDor.dll")));
            Assert.False(loader.Initialize(InternalEventType.FileIO));
            Assert.False(loader.Initialize(InternalEventType.Render));
            InternalEventAPITransactionStorage storage = Storage(InternalEventType.FileIO, (int)FileIOSubtaskType.OnInsert, Path.Combine(work, "app.po"));
            // With nothing loaded, Process leaves NewFileName unset.
            loader.Process(ref storage);
            Assert.Null(storage.NewFileName);
        }

        [Fact]
        public void PoFileGoesToHtmlAndBackWithPluralsAndEscapedQuotes()
        {
            IFileIO plugin = Plugin<IFileIO>("CylaDor.dll", "CylaDor.FileIOPlugin");
            string po = Path.Combine(work, "app.po");
            string original = File.ReadAllText(po);
            InternalEventAPITransactionStorage storage = Storage(InternalEventType.FileIO, (int)FileIOSubtaskType.OnInsert, po);
            plugin.OnInsert(ref storage);
            // OnInsert writes the source HTML as the PO path with html appended (app.pohtml) and
            // the translated side as app.po.trans.html.
            Assert.Equal(po + "html", storage.NewFileName);
            string source = File.ReadAllText(po + "html"), target = File.ReadAllText(po + ".trans.html");
            // An escaped quote in the PO stays escaped inside the HTML. The plural entry gets the
            // id CATID_1 in both the source and the target files.
            Assert.Contains("<DIV id='CATID'>Say \\\"yes\\\" to continue</DIV>", source);
            Assert.Contains("<DIV id='CATID_1'>%d files</DIV>", source);
            Assert.Contains("<DIV id='CATID_1'>%d fichiers</DIV>", target);

            // The translated HTML comes back under the source HTML's name and becomes the PO again.
            File.Copy(po + ".trans.html", po + "html", true);
            // Deleting the PO proves that OnExtract rebuilds it entirely from the HTML. OnExtract
            // also removes the HTML afterwards.
            File.Delete(po);
            storage = Storage(InternalEventType.FileIO, (int)FileIOSubtaskType.OnExtract, po + "html");
            plugin.OnExtract(ref storage);
            Assert.Equal(original, File.ReadAllText(po));
            Assert.True(storage.HasFeedback);
            Assert.False(File.Exists(po + "html"));

            // Extracting again with the PO itself as FileName leaves the file as it is.
            storage = Storage(InternalEventType.FileIO, (int)FileIOSubtaskType.OnExtract, po);
            plugin.OnExtract(ref storage);
            Assert.Equal(original, File.ReadAllText(po));

            storage = Storage(InternalEventType.FileIO, (int)FileIOSubtaskType.OnAlign, po);
            // Loading for alignment produces a file identical to the source HTML that OnInsert
            // wrote.
            plugin.OnLoadForAlignment(ref storage);
            Assert.Equal(source, File.ReadAllText(storage.NewFileName));
        }

        [Fact]
        public void PoInLegacyCharsetWithEntriesNotSeparatedByBlankLinesComesBackWhole()
        {
            IFileIO plugin = Plugin<IFileIO>("CylaDor.dll", "CylaDor.FileIOPlugin");
            string po = Path.Combine(work, "legacy.po");
            // The PO has a header with a plural rule and entries where Open and the multi-line
            // Close entry have no blank line between them. The last msgstr contains markup with
            // escaped quotes. Lines are joined with LF and the text ends in a newline.
            string text = string.Join("\n", "msgid \"\"", "msgstr \"\"", "\"Project-Id-Version: app 1.0\\n\"",
                "\"Content-Type: text/plain; charset=ISO-8859-1\\n\"", "\"Plural-Forms: nplurals=2; plural=(n > 1);\\n\"", "",
                "msgid \"Café\"", "msgstr \"Café au lait\"", "", "msgid \"Open\"", "msgstr \"Ouvrir\"",
                "msgid \"\"", "\"Close the \"", "\"file\"", "msgstr \"Fermer le fichier\"", "",
                "msgid \"Save\"", "msgstr \"Enregistrer <script type=\\\"x\\\">\"", "") + "\n";
            // Encoded in ISO-8859-1 to match the charset the header declares, so é is stored as a
            // single byte that the plug-in has to decode using that charset.
            File.WriteAllText(po, text, System.Text.Encoding.GetEncoding(28591));
            InternalEventAPITransactionStorage storage = Storage(InternalEventType.FileIO, (int)FileIOSubtaskType.OnInsert, po);
            plugin.OnInsert(ref storage);
            Assert.Contains("<DIV id='CATID'>Café</DIV>", File.ReadAllText(po + "html"));

            File.Copy(po + ".trans.html", po + "html", true);
            storage = Storage(InternalEventType.FileIO, (int)FileIOSubtaskType.OnExtract, po + "html");
            plugin.OnExtract(ref storage);
            // The rebuilt PO matches the input byte for byte except that its header now declares
            // UTF-8. So the missing blank line and the multi-line msgid come back exactly as they
            // were read.
            Assert.Equal(text.Replace("ISO-8859-1", "UTF-8"), File.ReadAllText(po));
        }

        /// <summary>
        /// GetRendering with the layout given as the host gives it (backslashes), guarding against
        /// the error box the renderer shows when it fails.
        /// </summary>
        private InternalEventAPITransactionStorage Render(IRenderer renderer, bool feedback, ref bool failed)
        {
            // Backslashes match the form of path the host passes in. Callers turn returned paths
            // back with Replace('\\', '/') before using them.
            InternalEventAPITransactionStorage storage = Storage(InternalEventType.Render, (int)RenderSubtaskType.GetRender, Path.Combine(work, "main.xml").Replace('/', '\\'));
            storage.HasFeedback = feedback;
            bool shown = false;
            // Any visible form that appears during the call is closed and counted as a failure.
            // Because failed is combined with |=, one failure stays recorded for the rest of the
            // test.
            Stand.WithDialogs(() => renderer.GetRendering(ref storage), message => { shown = true; message.Close(); });
            failed |= shown;
            return storage;
        }

        [Fact]
        public void RendersALayoutIntoAFramedPngAndServesItFromTheCache()
        {
            IRenderer renderer = Plugin<IRenderer>("CatAndroidRenderer.dll", "CatAndroidRenderer.CatAndroidRenderer");
            bool failed = false;
            InternalEventAPITransactionStorage storage = Render(renderer, true, ref failed);
            Assert.False(failed);
            // GetRendering returns the PNG path in NewFileName and sets FileName to output.html in
            // the work folder, which refers to the PNG by its file name.
            string png = storage.NewFileName.Replace('\\', '/');
            Assert.Equal(Path.Combine(work, "output.html"), storage.FileName.Replace('\\', '/'));
            Assert.Contains(Path.GetFileName(png), File.ReadAllText(Path.Combine(work, "output.html")));
            using (Bitmap image = new Bitmap(new MemoryStream(File.ReadAllBytes(png))))
            {
                // 240 by 320 is the size produced when no ini exists, as Dispose guarantees
                // between tests.
                Assert.Equal(new Size(240, 320), image.Size);
            }

            // Same layout, same strings, same screen: the cached PNG, no new run.
            DateTime written = File.GetLastWriteTimeUtc(png);
            storage = Render(renderer, true, ref failed);
            Assert.Equal(png, storage.NewFileName.Replace('\\', '/'));
            // An unchanged write time and the absence of saved.png show that the earlier file was
            // returned rather than rendered again.
            Assert.Equal(written, File.GetLastWriteTimeUtc(png));
            Assert.False(File.Exists(Path.Combine(work, "saved.png")));

            // Other strings for the @string references: a fresh rendering, with its progress window again.
            File.WriteAllText(Path.Combine(work, "strings.xml"), File.ReadAllText(Path.Combine(work, "strings.xml")).Replace("Welcome", "Bienvenue"));
            storage = Render(renderer, true, ref failed);
            Assert.False(failed);
            Assert.NotEqual(png, storage.NewFileName.Replace('\\', '/'));
            // The fresh rendering writes a different file whose name also ends in saved.png, so
            // both PNGs remain in the folder.
            Assert.Equal(2, Directory.GetFiles(work, "*saved.png").Length);
        }

        [Fact]
        public void SetupSavesTheScreenTheNextRenderingUses()
        {
            IRenderer renderer = Plugin<IRenderer>("CatAndroidRenderer.dll", "CatAndroidRenderer.CatAndroidRenderer");
            // Selects the WVGA portrait option in the configuration dialog and confirms it, which
            // writes the ini.
            Stand.WithDialogs(() => renderer.OnConfigure(), dialog => { ((System.Windows.Forms.RadioButton)dialog.Controls.Find("WVGAPortraitButton", true)[0]).Checked = true; dialog.Press("OKButton"); });
            // The choice is stored as the short code wp.
            Assert.Equal("ScreenResolution=wp", File.ReadAllText(RendererIni).Trim());
            bool failed = false;
            InternalEventAPITransactionStorage storage = Render(renderer, false, ref failed);
            using (Bitmap image = new Bitmap(new MemoryStream(File.ReadAllBytes(storage.NewFileName.Replace('\\', '/')))))
            {
                // 480 by 800 is the WVGA portrait size, which shows that the next rendering reads
                // the ini.
                Assert.Equal(new Size(480, 800), image.Size);
            }

            // An unknown code makes the renderer show its error box, and no PNG with that code in
            // its name is written.
            File.WriteAllText(RendererIni, "ScreenResolution=xx\n");
            storage = Render(renderer, false, ref failed);
            Assert.True(failed);
            Assert.Empty(Directory.GetFiles(work, "*xxsaved.png"));
        }
    }
}
