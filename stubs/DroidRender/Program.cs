// Stand-in for the Android layout render program that 004_CatAndroidRenderer starts:
// DroidRender.exe "<layout.xml>" <qp|ql|hp|hl|wp|wl> <key> ["<dir>\strings.xml"] ["<resource dir>"]
// It draws the layout's widget texts (@string references resolved from strings.xml) on a screen of
// the given size and writes saved.png beside the layout.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace DroidRender
{
    internal static class Program
    {
        private static readonly XNamespace Android = "http://schemas.android.com/apk/res/android";

        private static int Main(string[] args)
        {
            Dictionary<string, Size> screens = new Dictionary<string, Size>
            {
                ["qp"] = new Size(240, 320), ["ql"] = new Size(320, 240),
                ["hp"] = new Size(320, 480), ["hl"] = new Size(480, 320),
                ["wp"] = new Size(480, 800), ["wl"] = new Size(800, 480),
            };
            if (args.Length < 2 || !screens.TryGetValue(args[1], out Size screen))
            {
                Console.Error.WriteLine("DroidRender.exe \"<layout.xml>\" <qp|ql|hp|hl|wp|wl> <key> [\"<strings.xml>\"] [\"<resource dir>\"]");
                return 1;
            }
            string layout = args[0];
            Dictionary<string, string> strings = new Dictionary<string, string>();
            string stringsFile = args.Skip(3).FirstOrDefault(a => a.EndsWith("strings.xml", StringComparison.OrdinalIgnoreCase));
            if (stringsFile != null)
            {
                foreach (XElement s in XDocument.Load(stringsFile).Root.Elements("string"))
                {
                    strings[(string)s.Attribute("name")] = s.Value;
                }
            }
            using (Bitmap bitmap = new Bitmap(screen.Width, screen.Height))
            using (Graphics graphics = Graphics.FromImage(bitmap))
            using (Font font = new Font(FontFamily.GenericSansSerif, 10))
            {
                graphics.Clear(Color.White);
                graphics.DrawRectangle(Pens.Gray, 0, 0, screen.Width - 1, screen.Height - 1);
                float y = 6;
                foreach (XElement widget in XDocument.Load(layout).Descendants())
                {
                    string text = (string)widget.Attribute(Android + "text");
                    if (text == null)
                    {
                        continue;
                    }
                    if (text.StartsWith("@string/"))
                    {
                        strings.TryGetValue(text.Substring("@string/".Length), out text);
                    }
                    graphics.DrawString(widget.Name.LocalName + ": " + text, font, Brushes.Black, new RectangleF(6, y, screen.Width - 12, 40));
                    y += 22;
                }
                // Through a stream: the paths come with backslashes, which only Mono's own file
                // access maps (MONO_IOMAP).
                using (FileStream png = File.Create(layout.Substring(0, layout.LastIndexOf('\\') + 1) + "saved.png"))
                {
                    bitmap.Save(png, ImageFormat.Png);
                }
            }
            return 0;
        }
    }
}
