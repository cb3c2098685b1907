/*
 * Rewrites an exported HTML document as text into an interactive viewer page and writes it to a
 * second file. SVG slide exports get a viewer script, and where a link's opening tag appears
 * twice, the text between the copies is wrapped in a tspan; other documents get their links turned
 * into scripted spans.
 */
using System;
using System.IO;

namespace DocToHtmlProcessor
{
    class Program
    {
        static void Main(string[] args)
        {
			if (1 > args.Length)
			{
				Console.WriteLine("usage: DocToHtmlProcessor.exe in.html");
				Console.WriteLine("usage: DocToHtmlProcessor.exe in.html out.html");
				return;
			}

			string file = Path.GetFullPath(args[0]);
			// Without a second argument the output sits beside the input, so in.html yields
			// in.html_visual.html.
			string outfile = file + "_visual.html";

			if (1 < args.Length)
				outfile = Path.GetFullPath(args[1]);

			// A missing input ends the run with no output and no message.
			if (!File.Exists(file))
				return;

			string content = File.ReadAllText(file).Normalize();

			bool isSlideView = content.Contains("<svg") && content.Contains("<a xlink:href=");
			if (isSlideView)
			{
				string doc_viewer_end = "</head>";
				int index_end = content.IndexOf(doc_viewer_end);
				if (0 < index_end)
					content = content.Insert(index_end, "<meta charset=\"UTF-8\">\n<script src=\"ppt_viewer_script.js\"></script>\n");

				int index = 0;
				string start_anchor = "<a xlink:href=";
				int start_anchor_length = start_anchor.Length;

				while (true)
				{
					int index_anchor = content.IndexOf(start_anchor, index);
					if (index_anchor < 0)
						break;

					// ищем открытие <a ...>
					int index_gt = content.IndexOfAny("\"\'".ToCharArray(), index_anchor + start_anchor_length + 1);
					// The length index_gt - index_anchor + 1 keeps the closing quote, so tag_a is the
					// opening tag up to and including its quoted value.
					string tag_a = content.Substring(index_anchor, index_gt - (index_anchor - 1));

					index = index_anchor + start_anchor_length;

					// A second copy of the same opening tag marks where the wrapped span ends.
					int index_end_anchor = content.IndexOf(tag_a, index);
					if (index_end_anchor >= index_anchor)
					{
						index = index_end_anchor + start_anchor_length;
						int index_close_anchor = content.IndexOf("</a>", index_anchor + start_anchor_length, index_end_anchor - index_anchor);

						if (index_close_anchor >= 0)
						{
							if (index_close_anchor <= index_end_anchor)
							{
								int index_open = content.IndexOf("<tspan ", index_close_anchor + 4, index_end_anchor - index_close_anchor);
								if (index_open >= 0)
								{
									if (index_open <= index_end_anchor)
									{
										int index_close = content.LastIndexOf("</tspan>", index_end_anchor);
										if (index_close >= 0)
										{
											if (index_close <= index_end_anchor)
											{
												tag_a = tag_a.Replace(start_anchor, "<tspan id=");
												tag_a += ">";
												// The later position is inserted first so that
												// index_open still points at the right place.
												content = content.Insert(index_end_anchor, "</tspan>");
												content = content.Insert(index_open, tag_a);
												// Both insertions lie before index, so it moves by
												// their lengths; 8 is the length of "</tspan>".
												index = index + tag_a.Length + 8;
											}
										}
									}
								}
							}
						}
					}
				}
			}
			else
            {
				content = content.Replace("<title>", "<script src=\"doc_viewer_script.js\"></script>\n<title>");
				// This must run before the general "<a " replacement, which would otherwise turn
				// these tags into spans without the handlers.
				content = content.Replace("<a href=", "<span onclick=do_select() onmouseover=mov() onmouseout=mot() id=");
				content = content.Replace("</a>", "</span>");
				content = content.Replace("<a ", "<span ");
				content = content.Replace("<img ", "<img ondragstart='return false' ");
				content = content.Replace("text-indent:-", "text-indent:");
			}

			File.WriteAllText(outfile, content);
        }
    }
}
