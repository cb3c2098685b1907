/*
 * Presents a catalog of sample programs, grouped by language, on a WPF page, and lets the user
 * read a sample's source, view its readme, open its project and run its executable. Each catalog
 * entry is a packed string that the static helpers split on '@' and '|' and resolve against a
 * samples root under the machine's shared Documents folder, which is found in the registry.
 * Choosing a language fills the project list with only those entries whose Readme.html exists, and
 * records each row's position in the language's array. Choosing a row resolves the source, readme,
 * project and executable paths, shows the first two, and keeps the last two in fields for the Open
 * and Execute buttons. Init and every event handler swallow exceptions.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using Path = System.IO.Path;

namespace ActionCenter {
    /// <summary>
    /// Interaction logic for SampleCodePage.xaml
    /// </summary>
    public partial class SampleCodePage : Page {
        private static Dictionary<string, string[]> sampleProjects = new Dictionary<string, string[]> {
            { "C#", new string [] {
                "PDF2Word Basic@Word Samples\\Visual C# Native@Form1.cs",
                "PDF2Excel Basic@Excel Samples\\Visual C# Native@Form1.cs",
                "PDF2HTML Basic@HTML Samples\\Visual C# Native@Form1.cs"
                }
            },
            { "VB.NET", new string [] {
                "PDF2Word Basic (COM)@Word Samples\\Visual Basic .NET@Form1.vb",
                "PDF2HTML Basic (COM)@HTML Samples\\Visual Basic .NET@Form1.vb"
                }
            },
            { "Java", new string[] {
                "PDF2Word Basic@Word Samples\\Java-native\\TestConverter.java",
                "PDF2Word In-Memory@Word Samples\\Java-native\\TestConverterMem.java",
                "PDF2Excel Basic@Excel Samples\\Java-native\\TestConverterExcel.java",
                "PDF2HTML Basic@HTML Samples\\Java-native\\TestConverter.java",
                "PDF2HTML In-Memory@HTML Samples\\Java-native\\TestConverterMem.java"
                }
            },
            { "C++", new string [] {
                "PDF2Word Console@Word Samples\\Visual C++\\Console@sample1.cpp|sample1.exe",
                "PDF2Word MFC@Word Samples\\Visual C++\\Mfc@sampleDlg.cpp|sample.exe",
                "PDF2HTML Console@HTML Samples\\Visual C++\\Console@sample1.cpp|sample1.exe",
                "PDF2HTML MFC@HTML Samples\\Visual C++\\Mfc@sampleDlg.cpp|sample.exe"
                }
            },
            { "VB6", new string [] { 
                "PDF2Word Basic@Word Samples\\Visual Basic@sample4.frm",
                "PDF2HTML Basic@HTML Samples\\Visual Basic@sample4.frm"
                }
            },
            { "ASP.NET", new string [] {
                "PDF2Word Basic@Word Samples\\ASP .NET@Default.aspx.vb",
                "PDF2HTML Basic@HTML Samples\\ASP .NET@Default.aspx.vb"
                }
            },
            { "ASP", new string [] {
                "PDF2Word Basic@Word Samples\\ASP@sample5.asp",
                "PDF2HTML Basic@HTML Samples\\ASP@sample5.asp"
                }
            }
        };

        /// <summary>
        /// Project or solution file of the selected row, set by listBoxProjects_SelectionChanged
        /// and launched by buttonOpen_Click; it is empty when none was found.
        /// </summary>
        private string currentProject;
        /// <summary>
        /// Executable of the selected row, launched by buttonExecute_Click after its runtime check.
        /// </summary>
        private string currentExe;
        /// <summary>
        /// Maps a list box row to the index of its entry in the selected language's array, because
        /// entries without a readme are not listed. If the third of five Java entries had no
        /// readme, rows 0 to 3 would map to 0, 1, 3 and 4.
        /// </summary>
        private List<int> projectIndexToAbsolute;

        private static string CommonDocumentsPath {
            get {
                // Reads the shared Documents folder from the machine-wide shell folder registry
                // values, reopening the key on each access.
                using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("Software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\Shell Folders"))
                    return key.GetValue("Common Documents") as string;
            }
        }

        /// <summary>
        /// Returns the display name, which is the text before the first '@'.
        /// </summary>
        private static string GetProjectName(string s) {
            return s.Substring(0, s.IndexOf('@'));
        }

        /// <summary>
        /// Locates a solution or project file for an entry and returns an empty string when there
        /// is none; Java entries never have one.
        /// </summary>
        private static string GetProjectFilename(string s) {
            if (s.EndsWith(".java"))
                return string.Empty;

            // The sample folder is the text between the first and last '@', joined to the samples
            // root under the shared Documents folder.
            string path = Path.Combine(Path.Combine(CommonDocumentsPath, "TORMENEX Technologies\\easyConverter SDK 5"), s.Substring(s.IndexOf('@') + 1, s.LastIndexOf('@') - s.IndexOf('@') - 1));

            // Only C++ samples keep their project files directly in the sample folder; the others
            // look in its src subfolder.
            if (!path.Contains("Visual C++")) {
                path = Path.Combine(path, "src");
            }

            if (!Directory.Exists(path))
                return string.Empty;

            // This test must come before the 'Visual Basic' one below, since 'Visual Basic .NET'
            // also contains that text. A solution file is preferred, then an older .dsp project;
            // with several matches, the first one returned is used.
            if (path.Contains("Visual Basic .NET") || path.Contains("Visual C#") || path.Contains("Visual C++")) {
                string[] slnfiles = Directory.GetFiles(path, "*.sln");

                if (slnfiles.Length != 0)
                    return slnfiles[0];

                string[] cppprojects = Directory.GetFiles(path, "*.dsp");

                if (cppprojects.Length != 0) {
                    return cppprojects[0];
                }

                return string.Empty;
            }

            // Remaining Visual Basic paths are VB6 samples, identified by a .vbp project.
            if (path.Contains("Visual Basic")) {
                string[] vbfiles = Directory.GetFiles(path, "*.vbp");

                if (vbfiles.Length != 0) {
                    return vbfiles[0];
                }
                return string.Empty;
            }

            // ASP and ASP.NET samples fall through to here and get no project file.
            return string.Empty;
        }

        /// <summary>
        /// Builds the full path of an entry's source file without checking that it exists.
        /// </summary>
        private static string GetSourceCodeFilename(string s) {
            // For a Java entry, the text after '@' is already the relative file path.
            if (s.EndsWith(".java"))
                return Path.Combine(Path.Combine(CommonDocumentsPath, "TORMENEX Technologies\\easyConverter SDK 5"), s.Substring(s.IndexOf('@') + 1));

            string temp = Path.Combine(Path.Combine(CommonDocumentsPath, "TORMENEX Technologies\\easyConverter SDK 5"), s.Substring(s.IndexOf('@') + 1, s.LastIndexOf('@') - s.IndexOf('@') - 1));
            string srcpath = Path.Combine(temp, "src");
            string path;
            // 'ASP' also matches 'ASP .NET' folders, so both ASP kinds, like C++, keep their
            // sources in the sample folder rather than in src.
            if (temp.Contains("Visual C++") || temp.Contains("ASP")) {
                path = temp;
            }
            else {
                path = srcpath;
            }

            string filename = s.Substring(s.LastIndexOf('@') + 1);

            // Drops a '|executable' suffix, so 'sample1.cpp|sample1.exe' gives 'sample1.cpp'.
            if (filename.Contains('|'))
                filename = filename.Substring(0, filename.IndexOf('|'));

            return Path.Combine(path, filename);
        }

        /// <summary>
        /// Finds an entry's executable and returns an empty string for Java or when the folder has
        /// no .exe.
        /// </summary>
        private static string GetExeFilename(string s) {
            if (s.EndsWith(".java"))
                return string.Empty;

            string temp = Path.Combine(Path.Combine(CommonDocumentsPath, "TORMENEX Technologies\\easyConverter SDK 5"), s.Substring(s.IndexOf('@') + 1, s.LastIndexOf('@') - s.IndexOf('@') - 1));

            // C++ executables sit in the parent of the Console or Mfc folder, so 'Word
            // Samples\Visual C++\Console' becomes 'Word Samples\Visual C++'.
            if (temp.Contains("Visual C++")) {
                temp = Path.GetDirectoryName(temp);
            }

            string exe = s.Substring(s.LastIndexOf('@') + 1);

            // An explicit '|name' is returned as given, without an existence check.
            if (exe.Contains('|'))
                return Path.Combine(temp, exe.Substring(exe.IndexOf('|') + 1));

            // Otherwise the first .exe found directly in the sample folder is taken.
            if (!Directory.Exists(temp))
                return string.Empty;

            string[] files = Directory.GetFiles(temp, "*.exe");
            if (files.Length != 0)
                return files[0];
            else
                return string.Empty;
        }

        /// <summary>
        /// Builds the Readme.html path: for Java it lies in the directory of the source file, and
        /// for the others in the sample folder itself, not src. 'PDF2Word Basic@Word
        /// Samples\Java-native\TestConverter.java' gives the samples root joined with 'Word
        /// Samples\Java-native\Readme.html'.
        /// </summary>
        private static string GetHtmlFilename(string s) {
            return Path.Combine(s.EndsWith(".java") ? Path.Combine(Path.Combine(CommonDocumentsPath, "TORMENEX Technologies\\easyConverter SDK 5"), Path.GetDirectoryName(s.Substring(s.IndexOf('@') + 1))) : Path.Combine(Path.Combine(CommonDocumentsPath, "TORMENEX Technologies\\easyConverter SDK 5"), s.Substring(s.IndexOf('@') + 1, s.LastIndexOf('@') - s.IndexOf('@') - 1)), "Readme.html");
        }

        /// <summary>
        /// Resolves every entry's paths and shows a message box for each file that is missing.
        /// Project and executable checks are skipped for Java and for any entry containing 'ASP',
        /// which includes ASP.NET.
        /// </summary>
        private void UnitTest() {
            foreach (KeyValuePair<string, string[]> kvp in sampleProjects) {
                string language = kvp.Key;

                foreach (string s in kvp.Value) {
                    string readmeHtml = GetHtmlFilename(s);
                    string sourceCode = GetSourceCodeFilename(s);
                    string proj = GetProjectFilename(s);
                    string exe = GetExeFilename(s);

                    if (!File.Exists(readmeHtml)) {
                        MessageBox.Show(string.Format("Readme.html '{0}' does not exist.", readmeHtml));
                    }

                    if (!File.Exists(sourceCode)) {
                        MessageBox.Show(string.Format("Source code '{0}' does not exist.", sourceCode));
                    }

                    if (!s.Contains(".java") && !s.Contains("ASP") && !File.Exists(proj)) {
                        MessageBox.Show(string.Format("Project '{0}' does not exist.", proj));
                    }

                    if (!s.Contains(".java") && !s.Contains("ASP") && !File.Exists(exe)) {
                        MessageBox.Show(string.Format("Executable file '{0}' does not exist.", exe));

                    }

                }
            }
        }

        public SampleCodePage() {
            InitializeComponent();
            Init();
        }

        private void Init() {
            try {
                // init comboBoxLanguage
                comboBoxLanguage.Items.Clear();

                foreach (KeyValuePair<string, string[]> kvp in sampleProjects) {
                    comboBoxLanguage.Items.Add(kvp.Key);
                }

                // Selecting the first language raises comboBoxLanguage_SelectionChanged, which in
                // turn selects the first project and so raises listBoxProjects_SelectionChanged to
                // fill the panes.
                if (comboBoxLanguage.Items.Count > 0)
                    comboBoxLanguage.SelectedIndex = 0;
                else {
                    buttonOpen.IsEnabled = false;
                    buttonExecute.IsEnabled = false;
                }
            }
            catch { }
        }

        private void comboBoxLanguage_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            try {
                // The mapping is rebuilt together with the list so that row numbers and indexes
                // stay aligned. Clearing the list may raise the list handler, which returns early
                // on its negative index.
                projectIndexToAbsolute = new List<int>();
                listBoxProjects.Items.Clear();

                if (comboBoxLanguage.SelectedValue == null) {
                    buttonOpen.IsEnabled = false;
                    buttonExecute.IsEnabled = false;
                    return;
                }

                string[] projects = sampleProjects[comboBoxLanguage.SelectedValue as string];

                int index = 0;
                foreach (string s in projects) {
                    // Entries lacking Readme.html are hidden, but index still advances so that the
                    // mapping records their original positions.
                    if (File.Exists(GetHtmlFilename(s))) {
                        listBoxProjects.Items.Add(GetProjectName(s));
                        projectIndexToAbsolute.Add(index);
                    }
                    index++;
                }

                // Selecting row 0 fills the panes; with no rows, both buttons are disabled.
                if (listBoxProjects.Items.Count > 0)
                    listBoxProjects.SelectedIndex = 0;
                else {
                    buttonOpen.IsEnabled = false;
                    buttonExecute.IsEnabled = false;
                }
            }
            catch { }
        }

        private void listBoxProjects_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            try {
                // A cleared list gives index -1, and the buttons are disabled rather than left
                // pointing at stale paths.
                if (comboBoxLanguage.SelectedValue == null || listBoxProjects.SelectedIndex < 0) {
                    buttonOpen.IsEnabled = false;
                    buttonExecute.IsEnabled = false;
                    return;
                }

                // Both paths are stored for the button handlers; the row number goes through
                // projectIndexToAbsolute to reach the right entry.
                currentProject = GetProjectFilename(sampleProjects[comboBoxLanguage.SelectedValue as string][projectIndexToAbsolute[listBoxProjects.SelectedIndex]]);
                currentExe = GetExeFilename(sampleProjects[comboBoxLanguage.SelectedValue as string][projectIndexToAbsolute[listBoxProjects.SelectedIndex]]);

                string sourceCodeFile = GetSourceCodeFilename(sampleProjects[comboBoxLanguage.SelectedValue as string][projectIndexToAbsolute[listBoxProjects.SelectedIndex]]);

                if (File.Exists(sourceCodeFile)) {

                    string content = File.ReadAllText(sourceCodeFile);
                    StringBuilder builder = new StringBuilder();

                    // deal with special characters
                    foreach (var c in content) {
                        // U+FFFD, the replacement character a decoder produces for bytes it cannot
                        // read, becomes a space, and each tab becomes three spaces for display in
                        // the text box.
                        switch (c) {
                            case '\xFFFD': builder.Append(' '); break;
                            case '\t': builder.Append("   "); break;
                            default: builder.Append(c); break;
                        }
                    }
                    textBoxCode.Text = builder.ToString();
                }
                else
                    textBoxCode.Text = "Sorry, no source code available";

                // Cleared first so that a project without a readme title shows no summary left
                // over from an earlier selection.
                summaryLabel.Inlines.Clear();

                string htmlfile = GetHtmlFilename(sampleProjects[comboBoxLanguage.SelectedValue as string][projectIndexToAbsolute[listBoxProjects.SelectedIndex]]);
                if (File.Exists(htmlfile)) {
                    // set summary label
                    string title = null;                    
                    foreach (string line in File.ReadAllLines(htmlfile)) {
                        if (line.Contains("<title>") && line.Contains("</title>")) {
                            // Takes the text between the line's first '>' and last '<', so
                            // '<title>Basic sample</title>' gives 'Basic sample'. Only the first
                            // matching line is used.
                            title = line.Substring(line.IndexOf('>') + 1, line.LastIndexOf('<') - line.IndexOf('>') - 1);
                            Bold bold_text = new Bold(new Run("Summary:"));
                            summaryLabel.Inlines.Add(bold_text);
                            summaryLabel.Inlines.Add(" " + title);
                            break;
                        }
                    }

                    // The browser shows the readme file itself; when there is none, a fixed notice
                    // page is shown instead.
                    webBrowser.Navigate(new Uri(htmlfile));
                }
                else {
                    webBrowser.NavigateToString("<!DOCTYPE html><html><head><style type=\"text/css\">html{overflow:auto;}p{font-family: \"Segoe UI\", Arial, Helvetica, sans-serif; font-size: 10pt;}</style></head><body><p>Sorry, no description available</p></body></html>");
                }

                // File.Exists is false for an empty path, so samples without a project or
                // executable get disabled buttons. Execute also stays disabled when the project
                // path contains 'Console'.
                buttonOpen.IsEnabled = File.Exists(currentProject);
                buttonExecute.IsEnabled = File.Exists(currentExe) && !currentProject.Contains("Console");
            }
            catch { }
        }

        private void buttonOpen_Click(object sender, RoutedEventArgs e) {
            try {
                // Starts the project file through its shell file association; failures are
                // ignored.
                Process.Start(currentProject);
            }
            catch { }
        }

        private void buttonExecute_Click(object sender, RoutedEventArgs e) {
            try {
                // VB6 programs need these controls in the system folder, so their presence is
                // checked before launching.
                bool comdlg32 = File.Exists(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.System), "comdlg32.ocx"));
                bool mscomctl = File.Exists(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.System), "mscomctl.ocx"));

                string ocx = null;
                // The trailing backslash limits this check to VB6 folders and excludes 'Visual
                // Basic .NET'.
                if (currentExe.Contains("Visual Basic\\") && !comdlg32) {
                    ocx = "comdlg32.ocx";
                }

                // Paths under this folder also need mscomctl.ocx; when both controls are missing,
                // their names are joined into one message.
                if (currentExe.Contains("Visual Basic\\PDFDocument (Form)") && !mscomctl) {
                    if (ocx != null) {
                        ocx += " and mscomctl.ocx";
                    }
                    else {
                        ocx = "mscomctl.ocx";
                    }
                }

                // If any control is missing, the user is told which one and the program is not
                // started.
                if (ocx != null) {
                    MessageBox.Show("Your system is missing " + ocx + ", which is required to run Visual Basic 6 applications. Please download the VB runtime binaries from https://support.microsoft.com/en-us/gp/vbruntime.");
                    return;
                }

                Process.Start(currentExe);
            }
            catch { }
        }
    }
}
