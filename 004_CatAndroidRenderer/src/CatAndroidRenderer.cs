/*
 * Registered for render events, this class turns an Android layout XML file into a preview image
 * by running an external renderer process, then wraps that image in an HTML page framed by
 * device-skin pictures. GetRendering drives the whole path. It loads the settings and resource
 * strings, and reuses a cached image when the hash-based name check in IsFileAlreadyRendered finds
 * one. Otherwise it validates the layout, launches the renderer, renames the output with a hash
 * prefix and calls WriteHTMLFile. The chosen screen type is shared as an index into screenTypes:
 * ReadConfiguration loads it, and WriteConfiguration saves it after the OnConfigure dialog.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Collections.Generic;
using System.Xml;
using System.Resources;
using System.Reflection;
using System.Threading;
using System.Security.Cryptography;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using InternalEventAPIExtension;

namespace CatAndroidRenderer
{
	[InternalEventAPIAttribute(InternalEventType.Render)]
	
	public class CatAndroidRenderer : IRenderer, IBase
	{
		/// <summary>
		/// Name of the rendered image file, set from a resource string or from the cache lookup.
		/// WriteHTMLFile reads it, so it must be set before that call.
		/// </summary>
		private string initialOutputFile;
		/// <summary>
		/// Folder of the frame images, made absolute against the assembly folder in GetRendering.
		/// </summary>
		private string renderResourcesDir;
		/// <summary>
		/// Element names that ValidateXML accepts as the root of a layout file.
		/// </summary>
		List<string> layoutTypes;
		List<string> screenTypes;
		XmlReader xmlReader;
		/// <summary>
		/// Index into screenTypes; it stays 0 until ReadConfiguration or the setup dialog changes
		/// it.
		/// </summary>
		int selectedResolution;
		Info info;
		
		public CatAndroidRenderer()
		{
			layoutTypes = new List<string>();
			layoutTypes.Add("TableLayout");
			layoutTypes.Add("LinearLayout");
			layoutTypes.Add("AbsoluteLayout");
			layoutTypes.Add("RelativeLayout");
			layoutTypes.Add("ScrollView");
			layoutTypes.Add("TabHost");
			// These codes follow the order of the setup dialog's radio buttons, so a button's
			// position equals a code's index. The code goes into the renderer arguments, the cache
			// names and the frame image names.
			screenTypes = new List<string>();
			screenTypes.Add("qp");
			screenTypes.Add("ql");
			screenTypes.Add("hp");
			screenTypes.Add("hl");
			screenTypes.Add("wp");
			screenTypes.Add("wl");
			selectedResolution = 0;
			info = new Info();
		}

		public void IsFileAlreadyRendered(ref InternalEventAPITransactionStorage transStorage, ref bool bRendered, ref string strFilePath)
		{
			// The cache key joins the SHA-1 hex of the layout file and of strings.xml in the same
			// folder. Each hash is 40 characters, or empty when its file is missing, so the key
			// changes when either file changes.
			string fileHash = GetFileHash(transStorage.FileName);
			int lastIndex = transStorage.FileName.LastIndexOf("\\");
			string folder = transStorage.FileName.Substring(0,lastIndex);
			folder += "\\strings.xml";
			fileHash += GetFileHash(folder);
			// An empty key means neither file could be hashed, so there is nothing to look up.
			if (fileHash.Length>0)
			{
				// Example: with both files present and index 0, the name is 80 hex characters
				// followed by "qpsaved.png", looked up in the layout's folder. The name is
				// returned even when no such file exists.
				string checkFile = fileHash;
				checkFile += screenTypes[selectedResolution];
				checkFile += "saved";
				checkFile += ".png";
				bRendered = File.Exists(transStorage.FileName.Substring(0,lastIndex) + "\\" + checkFile);
				strFilePath = checkFile;
				return;
			}
			bRendered = false;
		}
		
		/// <summary>
		/// Returns the SHA-1 digest of the file as lowercase hex, two characters per byte. A
		/// missing file or a read failure gives an empty string, and a failure also shows an error
		/// box.
		/// </summary>
		public static string GetFileHash(string filePath)
		{
			
			try
			{
				if (File.Exists(filePath))
				{
					using (FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.Read))
					{
						SHA1CryptoServiceProvider sha = new SHA1CryptoServiceProvider();
						byte[] fileBytes = sha.ComputeHash(fs);
						StringBuilder sb = new StringBuilder(fileBytes.Length * 2);
						foreach (byte b in fileBytes)
						{
							sb.AppendFormat("{0:x2}", b);
						}
						return sb.ToString();
					}
				}
			}
			
			catch(Exception)
			{
				System.Windows.Forms.MessageBox.Show("An error occurred rendering this file - please try again.","Localization Studio 2023", MessageBoxButtons.OK, MessageBoxIcon.Stop);
			}
			return "";
		}
		
		public void GetRendering(ref InternalEventAPITransactionStorage transStorage)
		{	
			
			// Any exception in the steps below is caught at the end, which closes the progress
			// window and shows an error box.
			try{
				// The stored screen type is loaded first because it picks the cache name, the
				// renderer argument and the frame images.
				ReadConfiguration();
				Assembly myAssembly;
				myAssembly = Assembly.GetExecutingAssembly();
				ResourceManager rm = new ResourceManager("CatAndroidRenderer.CatAndroidRenderer", myAssembly);
				string renderApp = rm.GetString("RenderAppName", Thread.CurrentThread.CurrentCulture);
				
				renderResourcesDir = rm.GetString("RenderResourcesFolderName", Thread.CurrentThread.CurrentCulture);			
				string sFilePath = System.Reflection.Assembly.GetExecutingAssembly().Location;
				// Keeps the assembly path up to and including its last backslash, so the resource
				// folder name becomes a path next to the assembly.
				sFilePath = sFilePath.Remove(sFilePath.LastIndexOf("\\") + 1);
				renderResourcesDir = renderResourcesDir.Insert(0,sFilePath);
					
				
				bool bRendered = false;
				string previouslyRenderedFile = "";
				string resources = "";
				
				IsFileAlreadyRendered(ref transStorage, ref bRendered, ref previouslyRenderedFile);
				// On a cache hit the renderer is skipped: the cached image name feeds
				// WriteHTMLFile, FileName becomes the HTML page and NewFileName the image path.
				if (bRendered)
				{ 
					initialOutputFile = previouslyRenderedFile;
					int lastIndex = transStorage.FileName.LastIndexOf("\\");
					sFilePath = transStorage.FileName.Substring(0,lastIndex);
					transStorage.FileName = WriteHTMLFile(sFilePath);
					transStorage.NewFileName = sFilePath + "\\" + initialOutputFile;
					return;
				}
				else if (!(transStorage.FileName.Contains(".xml")))
				{
					// A file without ".xml" in its name, or without a layout root (see
					// ValidateXML), is refused by clearing FileName.
					transStorage.FileName = "";
					return;
				}
				else if(!ValidateXML(transStorage.FileName))
				{
					transStorage.FileName = "";
					return;					
				}
				bool silent = false;
				// Without feedback, no progress window or render-failure box is shown; the catch
				// block still shows its box.
				if (!transStorage.HasFeedback)
				{
					silent = true;
				}

				// Ends any renderer still running, matched when its process name appears in the
				// configured app name. The working folder comes from the main module of a process
				// whose name contains a fixed text, and stays empty if none matches.
				Process[] theProcessesAll = Process.GetProcesses();
				string catDir = "";
				for(int i = 0; i < theProcessesAll.Length; i++)
				{
					if (renderApp.Contains(theProcessesAll[i].ProcessName))
					{
						theProcessesAll[i].Kill();
					}
					else if (theProcessesAll[i].ProcessName.Contains("Catalyst"))
					{
						catDir = theProcessesAll[i].Modules[0].FileName;
						catDir = catDir.Substring(0,catDir.LastIndexOf('\\') +1);
					}
				}
				
				if (!silent)
				{
					// Closing the window after a render disposes it, so each render shows a new one.
					info = new Info();
					info.Show();
				}
				
				// This resource name is the file the renderer is expected to write into the
				// layout's folder.
				initialOutputFile = rm.GetString("RenderFileName", Thread.CurrentThread.CurrentCulture);
				Process renderAppProcess = new Process();
				char strStart = '"';
				renderAppProcess.StartInfo.WorkingDirectory = catDir;
				renderAppProcess.StartInfo.FileName = renderApp;
				// Arguments are built in order: the quoted layout path, the screen code and a
				// fixed token. The quoted strings.xml path and the quoted source folder follow,
				// each only when it exists on disk.
				renderAppProcess.StartInfo.Arguments += strStart;
				renderAppProcess.StartInfo.Arguments += transStorage.FileName;
				renderAppProcess.StartInfo.Arguments += strStart;
				renderAppProcess.StartInfo.Arguments += " " + screenTypes[selectedResolution];
				renderAppProcess.StartInfo.Arguments += " " + "RENDER_APP_KEY_PLACEHOLDER";
				
				//include strings file
				resources = "\\strings.xml";
				int lastIndex2 = transStorage.FileName.LastIndexOf("\\");
				string folder = transStorage.FileName.Substring(0,lastIndex2);
				resources = resources.Insert(0,folder);
				if (File.Exists(resources))
				{
					renderAppProcess.StartInfo.Arguments += (" " + strStart);
					renderAppProcess.StartInfo.Arguments += resources;
					renderAppProcess.StartInfo.Arguments += strStart;
				}
				
				//include specified folder (Android 2.0)
				string sourceText = transStorage.SourceText;
				if (Directory.Exists(sourceText))
				{
					renderAppProcess.StartInfo.Arguments += " " + strStart + sourceText + strStart;
				}
				
				// The renderer runs hidden and is waited on for at most 30 seconds; a run past
				// that is ended by the sweep that follows.
				renderAppProcess.StartInfo.CreateNoWindow = true;
				renderAppProcess.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
				renderAppProcess.Start();
				renderAppProcess.WaitForExit(30000);
				// A renderer still running is found again by name below, so the handle is freed here.
				renderAppProcess.Dispose();
				if (!silent)
				{
					info.Close();
				}
				// A fresh process list is needed because the earlier one was taken before this
				// renderer started.
				theProcessesAll = Process.GetProcesses();
				
				for(int i = 0; i < theProcessesAll.Length; i++)
				{
					if (renderApp.Contains(theProcessesAll[i].ProcessName))
					{
						theProcessesAll[i].Kill();
					}
				}
				// Success is judged only by the output file existing.
				string outputFilePath = folder + "\\" + initialOutputFile;
				if (File.Exists(outputFilePath))
				{
					// The rename prefixes the hash pair and screen code, tying the image name to
					// its inputs as IsFileAlreadyRendered does. File.Move throws if that name
					// already exists, which ends in the catch block.
					string newFilePrefix =  GetFileHash(transStorage.FileName);
					newFilePrefix += GetFileHash(folder + "\\strings.xml");
					newFilePrefix += screenTypes[selectedResolution];
					initialOutputFile = initialOutputFile.Insert(0,newFilePrefix);
					string newOutputFilePath = folder + "\\" + initialOutputFile;
					File.Move(outputFilePath,newOutputFilePath);
					transStorage.FileName = WriteHTMLFile(folder);
					transStorage.NewFileName = folder + "\\" + initialOutputFile;
				}
				else
				{
					// An empty FileName tells the caller that no rendering was made.
					transStorage.FileName = "";
					if (!silent)
					{
						System.Windows.Forms.MessageBox.Show("An error occurred rendering this file - please try again.","Localization Studio 2023", MessageBoxButtons.OK, MessageBoxIcon.Stop);
					}
				}
			}
			catch
			{
				info.Close();
				System.Windows.Forms.MessageBox.Show("An error occurred rendering this file - please try again.","Localization Studio 2023", MessageBoxButtons.OK, MessageBoxIcon.Stop);
			}
		}
		
		
		/// <summary>
		/// Reads the stored value first so the dialog opens on it. After the modal dialog closes,
		/// its value is saved; on Cancel that is the value passed in.
		/// </summary>
		void IBase.OnConfigure()
		{
			ReadConfiguration();
			CatAndroidSetup Dlg = new CatAndroidSetup();
			Dlg.SetSelectedResolution(selectedResolution);
			Dlg.ShowDialog();
			selectedResolution = Dlg.GetSelectedResolution();
			WriteConfiguration();
		}
		
		
		/// <summary>
		/// Returns true once a node named as a layout type sits at depth 0, that is, the root; any
		/// other root gives false. Malformed XML makes Read throw, which GetRendering's catch
		/// handles.
		/// </summary>
		bool ValidateXML(string filename)
		{		
			using(xmlReader = XmlReader.Create(filename))
			{	
				while (xmlReader.Read())
				{
					string strName = xmlReader.Name;
					if (layoutTypes.Contains(strName))
					{
						if (xmlReader.Depth == 0)
						{
							return true;
						}
					}
				}
			}
			return false;
		}
		
		
		/// <summary>
		/// Builds a table as wide as the top frame image (500 when that image is missing), holding
		/// the top, left, rendering, right and bottom images as file URLs. Writes it to output.html
		/// in strFilePath, replacing any earlier page, and returns that path.
		/// </summary>
		string WriteHTMLFile(string strFilePath)
		{
			
			StringWriter strWtr = new StringWriter(new StringBuilder());

			//use the selected resolution
			string resolution = screenTypes[selectedResolution];
			
			string renderingLeftImage = renderResourcesDir + "\\" + resolution + "left.jpg";
			string renderingTopImage = renderResourcesDir + "\\" + resolution + "top.jpg";
			string renderingRightImage = renderResourcesDir + "\\" + resolution + "right.jpg";
			string renderingBottomImage = renderResourcesDir + "\\" + resolution + "bottom.jpg";

			int topWidth = 500;
			if (File.Exists(renderingTopImage))
			{
				// Disposing releases the file that Image.FromFile keeps open.
				Image topImage = Image.FromFile(renderingTopImage);
				topWidth = topImage.Width;
				topImage.Dispose();
			}
			
			strWtr.Write("<html>\r\n");
			
			strWtr.Write("<table ");
			
			//table width
			strWtr.Write("width =\"");
			strWtr.Write(topWidth.ToString() + "\">");
			strWtr.Write("<tr>");
			strWtr.Write("<td>");
			
			//top image
			if (File.Exists(renderingTopImage))
			{			
				strWtr.Write("<img src = ");
				strWtr.Write("\"file:///"+renderingTopImage.Replace('\\','/') +"\"></img>");
			}
			//left image
			strWtr.Write("<br>");
			if (File.Exists(renderingLeftImage))
			{
				strWtr.Write("<img src = ");
				strWtr.Write("\"file:///"+renderingLeftImage.Replace('\\','/') +"\"></img>");
			}

			//rendering
			strWtr.Write("<img src = ");
			strWtr.Write("\"file:///"+strFilePath +"/"+initialOutputFile.Replace('\\','/') +"\"></img>");

			//right image
			if (File.Exists(renderingRightImage))
			{
				strWtr.Write("<img src = ");
				strWtr.Write("\"file:///"+renderingRightImage.Replace('\\','/') +"\"></img>");
			}
			//bottom image
			strWtr.Write("<br>");
			if (File.Exists(renderingBottomImage))
			{	
				strWtr.Write("<img src = ");
				strWtr.Write("\"file:///"+renderingBottomImage.Replace('\\','/') +"\"></img>");
			}
			
			strWtr.Write("</br>");
			
			strWtr.Write("</br>");

			strWtr.Write("</tr>");
			
			strWtr.Write("</td>");
			
			strWtr.Write("</table>");

			strWtr.Write("</html>");

			string str = strWtr.ToString();
			// Any "%20" in the page is written as a plain space.
			str = str.Replace("%20"," ");
			File.WriteAllText(strFilePath + "\\output.html", str);
			return strFilePath + "\\output.html" ;
		}
		
		/// <summary>
		/// Saves the screen code, not the index, as one line "ScreenResolution=&lt;code&gt;" in a
		/// file beside the assembly; write errors are ignored.
		/// </summary>
		private void WriteConfiguration()
		{
			try
			{
				using (System.IO.StreamWriter writer = new System.IO.StreamWriter(Assembly.GetExecutingAssembly().Location + ".ini"))
				{
					string selectedRes = screenTypes[selectedResolution];
					writer.WriteLine("ScreenResolution=" + selectedRes);
				}
			}
			catch (Exception)
			{
			}
		}
		
		
		/// <summary>
		/// Reads only the first line of the file beside the assembly, strips the prefix and maps
		/// the code back to its index. With no file the current index stays, and read errors are
		/// ignored.
		/// </summary>
		private void ReadConfiguration()
		{
			try
			{
				string sConfigPath = Assembly.GetExecutingAssembly().Location + ".ini";
				if (File.Exists(sConfigPath))
				{
					System.IO.StreamReader reader = new System.IO.StreamReader(sConfigPath);
					string line = reader.ReadLine();
					reader.Close();
					string selectedRes = line.Replace("ScreenResolution=","");
					selectedResolution = screenTypes.IndexOf(selectedRes);
				}
			}
			catch (Exception)
			{
			}
		}
	}
}
