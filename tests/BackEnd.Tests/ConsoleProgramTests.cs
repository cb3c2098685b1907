/*
 * Checks the files and exit codes that DocToHtmlProcessor.exe and NetResources.exe leave in a
 * fresh temp folder. Run starts the program with that folder as working directory, waits and
 * returns the exit code. Write puts input there and returns its full path. The HTML tests check
 * the markup the processor adds. The resource tests turn one XML description into .resx and
 * .resources files and read them back with the framework readers.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Resources;
using Xunit;

namespace BackEnd.Tests
{
    /// <summary>
    /// 007 and 016 run as a user runs them: mono with MONO_IOMAP=all, on input the test writes.
    /// </summary>
    public class ConsoleProgramTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance per test, so each test gets its own folder, which Dispose
        /// deletes with everything in it.
        /// </summary>
        private readonly string work = Path.Combine(Path.GetTempPath(), "backend-cli-" + Guid.NewGuid().ToString("N"));

        public ConsoleProgramTests()
        {
            Directory.CreateDirectory(work);
        }

        public void Dispose()
        {
            Directory.Delete(work, true);
        }

        private int Run(string program, params string[] args)
        {
            // Each argument is wrapped in double quotes so paths with spaces stay one argument.
            ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, program) + "\" " + string.Join(" ", args.Select(a => "\"" + a + "\"")));
            start.UseShellExecute = false;
            start.WorkingDirectory = work;
            // Mono's IO mapping matches file paths case-insensitively and accepts backslashes.
            start.EnvironmentVariables["MONO_IOMAP"] = "all";
            using (Process process = Process.Start(start))
            {
                process.WaitForExit();
                return process.ExitCode;
            }
        }

        private string Write(string name, string content)
        {
            string path = Path.Combine(work, name);
            File.WriteAllText(path, content);
            return path;
        }

        [Fact]
        public void DocumentPagesBecomeSelectable()
        {
            string page = Write("page.html", "<html><head><title>Doc</title></head><body><p style=\"text-indent:-12pt\">Intro <a href=\"#p2\">next</a> <a name=\"top\">x</a></p><img src=\"pic.png\"></body></html>");
            // The exit code is not checked here. With one argument the result is written beside
            // the input, with _visual.html appended to its name.
            Run("DocToHtmlProcessor.exe", page);
            string result = File.ReadAllText(page + "_visual.html");
            // The processor puts a script tag before the title and turns links into clickable
            // spans whose id is the href. Named anchors become plain spans, images are made
            // undraggable, and a negative text-indent turns positive: -12pt becomes 12pt.
            Assert.Contains("<script src=\"doc_viewer_script.js\"></script>\n<title>", result);
            Assert.Contains("<span onclick=do_select() onmouseover=mov() onmouseout=mot() id=\"#p2\">next</span>", result);
            Assert.Contains("<span name=\"top\">x</span>", result);
            Assert.Contains("<img ondragstart='return false' src=", result);
            Assert.Contains("text-indent:12pt", result);
        }

        [Fact]
        public void SlideRegionsBetweenTwoAnchorsAreWrapped()
        {
            string slide = Write("slide.html", "<html><head><title>Slide</title></head><body><svg><text><a xlink:href=\"#seg1\"><tspan x=\"0\">Hello</tspan></a><tspan x=\"10\">world</tspan><a xlink:href=\"#seg1\"></a></text></svg></body></html>");
            string output = Path.Combine(work, "out.html");
            Run("DocToHtmlProcessor.exe", slide, output);
            string result = File.ReadAllText(output);
            Assert.Contains("<meta charset=\"UTF-8\">\n<script src=\"ppt_viewer_script.js\"></script>\n</head>", result);
            // The tspan between two anchors with the same href, #seg1, is wrapped in a tspan with
            // that id. The second argument named the output file.
            Assert.Contains("</a><tspan id=\"#seg1\"><tspan x=\"10\">world</tspan></tspan><a xlink:href=\"#seg1\">", result);

            // A missing input still exits with 0 and writes nothing.
            Assert.Equal(0, Run("DocToHtmlProcessor.exe", Path.Combine(work, "missing.html")));
            Assert.False(File.Exists(Path.Combine(work, "missing.html_visual.html")));
        }

        /// <summary>
        /// Data entries give key, value, type, comment and metadata. Margin's type makes 3, 4 a
        /// Point, icon.png with no value is read from the file of that name, and the imagedata
        /// entry logo.png is read as an image too.
        /// </summary>
        private const string Description = "<?xml version=\"1.0\" encoding=\"utf-8\"?><resources>" +
            "<data><key>Greeting</key><value>Hello</value><type></type><comment>Shown at start</comment><metadata>Owner=UI</metadata></data>" +
            "<data><key>Margin</key><value>3, 4</value><type>System.Drawing.Point, System.Drawing</type><comment></comment><metadata></metadata></data>" +
            "<data><key>icon.png</key><value></value><type></type><comment></comment><metadata></metadata></data>" +
            "<imagedata><key>logo.png</key></imagedata></resources>";

        [Fact]
        public void DescriptionsBecomeResxAndResourcesFiles()
        {
            // Both image keys need a file in the work folder; the 16 by 12 size is checked when
            // the entries are read back.
            using (Bitmap icon = new Bitmap(16, 12))
            {
                icon.Save(Path.Combine(work, "icon.png"), System.Drawing.Imaging.ImageFormat.Png);
                icon.Save(Path.Combine(work, "logo.png"), System.Drawing.Imaging.ImageFormat.Png);
            }
            // A bare file name, as run from the description's folder.
            Write("strings.xres", Description);
            // The input's extension picks the output: .xres gives strings.resx and .bres gives
            // strings.resources beside it.
            Assert.Equal(0, Run("NetResources.exe", "strings.xres"));
            using (ResXResourceReader reader = new ResXResourceReader(Path.Combine(work, "strings.resx")) { UseResXDataNodes = true })
            {
                var nodes = reader.Cast<DictionaryEntry>().ToDictionary(e => (string)e.Key, e => (ResXDataNode)e.Value);
                Assert.Equal("Hello", nodes["Greeting"].GetValue((System.ComponentModel.Design.ITypeResolutionService)null));
                Assert.Equal("Shown at start", nodes["Greeting"].Comment);
                Assert.Equal(new Point(3, 4), nodes["Margin"].GetValue((System.ComponentModel.Design.ITypeResolutionService)null));
                Assert.Equal(new Size(16, 12), ((Bitmap)nodes["icon.png"].GetValue((System.ComponentModel.Design.ITypeResolutionService)null)).Size);
                Assert.IsType<Bitmap>(nodes["logo.png"].GetValue((System.ComponentModel.Design.ITypeResolutionService)null));
            }
            using (ResXResourceReader reader = new ResXResourceReader(Path.Combine(work, "strings.resx")))
            {
                // Metadata is read through its own enumerator; its first entry is Greeting's
                // Owner=UI.
                IDictionaryEnumerator metadata = reader.GetMetadataEnumerator();
                Assert.True(metadata.MoveNext());
                Assert.Equal("Owner=UI", metadata.Value);
            }

            Assert.Equal(0, Run("NetResources.exe", Write("strings.bres", Description)));
            using (ResourceReader reader = new ResourceReader(Path.Combine(work, "strings.resources")))
            {
                var entries = reader.Cast<DictionaryEntry>().ToDictionary(e => (string)e.Key, e => e.Value);
                Assert.Equal("Hello", entries["Greeting"]);
                Assert.Equal(new Point(3, 4), entries["Margin"]);
                Assert.IsType<Bitmap>(entries["icon.png"]);
                Assert.IsType<Bitmap>(entries["logo.png"]);
            }
        }

        [Fact]
        public void ExitCodesTellWhatWentWrong()
        {
            // No argument gives 255 and a missing input gives 254.
            Assert.Equal(255, Run("NetResources.exe"));
            Assert.Equal(254, Run("NetResources.exe", Path.Combine(work, "missing.xres")));
            // A folder named blocked.resx takes the output path, so the write fails with 253. An
            // unreadable .xres also gives 253, an unreadable .bres gives 252, and a value that
            // cannot become a Point gives 1.
            Directory.CreateDirectory(Path.Combine(work, "blocked.resx"));
            Assert.Equal(253, Run("NetResources.exe", Write("blocked.xres", Description)));
            Assert.Equal(252, Run("NetResources.exe", Write("broken.bres", "not a description")));
            Assert.Equal(253, Run("NetResources.exe", Write("broken.xres", "not a description")));
            Assert.Equal(1, Run("NetResources.exe", Write("bad.xres", Description.Replace("3, 4", "three"))));
        }
    }
}
