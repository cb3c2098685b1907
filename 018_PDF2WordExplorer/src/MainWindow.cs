/*
 * Provides a settings window for a PDF-to-Word conversion library and turns the chosen settings
 * into three outputs: a settings object for an immediate test run, sample source code in C#,
 * VB.NET, Java, PHP or Python, and a saved or compiled sample project. At construction it reads
 * install folders from the registry and sets the form's starting choices, and the Get... helpers
 * map each combo box index to a library enum member or to that member's name as text.
 * GenerateMainCode is the shared core: it wraps library calls for settings that differ from fixed
 * baselines in a per-language header and footer, and the code view, project save and exe build all
 * go through it. Validation runs before each user action, and a two-second timer keeps an open
 * code view current.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Media;
using System.Windows.Threading;
using Microsoft.CSharp;
using Microsoft.VisualBasic;
using Microsoft.Win32;
using PDF2WordExplorer;
using Application = System.Windows.Application;
using Clipboard = System.Windows.Clipboard;
using ComboBox = System.Windows.Controls.ComboBox;
using MessageBox = System.Windows.MessageBox;
using SaveFileDialog = Microsoft.Win32.SaveFileDialog;
using TextBox = System.Windows.Controls.TextBox;
using Window = System.Windows.Window;

namespace PDF2WordExplorer
{

    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Set once in the constructor: true when MachineID-Console.exe is not found in the common
        /// program folder.
        /// </summary>
        bool            oem;
        /// <summary>
        /// Created once in the constructor and shown as the modal dialog for every Run;
        /// Window_Closed calls Quit on it.
        /// </summary>
        WindowRun       windowRun;
        /// <summary>
        /// Single code page, refilled by DoRefreshCode and shown in frameCodeView once the user
        /// asks to view code.
        /// </summary>
        PageCodeView    pageCodeView;
        /// <summary>
        /// False only while comboBoxConversionMethod_SelectedIndexChanged sets checkBoxMSWord from
        /// code, so checkBoxMSWord_Checked does not take that programmatic value as the user's
        /// choice.
        /// </summary>
        bool            userChanging = true;
        /// <summary>
        /// The user's own last setting of checkBoxMSWord, restored when the conversion method
        /// returns to index 0 after a non-default method forced the box on.
        /// </summary>
        bool            useWordAutomation;
        /// <summary>
        /// Ticks every two seconds once the code view has been opened, regenerating the shown code
        /// from the current form state.
        /// </summary>
        DispatcherTimer timer1;

        /// <summary>
        /// Kept as a field so the chosen exe name and folder persist between builds; BuildExe seeds
        /// them only while FileName is still empty.
        /// </summary>
        SaveFileDialog  saveExeFileDialog;

        /// <summary>
        /// Background of textBoxJPEGQuality captured right after InitializeComponent, used to clear
        /// the pink error highlight on every validated box.
        /// </summary>
        System.Windows.Media.Brush  normalTextBoxBackground;

        /// <summary>
        /// Folder holding the per-language modules PDF2Word.php and PDF2Word.py; it decides which
        /// languages are offered and is the copy source when saving PHP or Python projects.
        /// </summary>
        string              programPathWord;

        public MainWindow()
        {
            InitializeComponent();

            // Must follow InitializeComponent, since the text box only exists after the XAML has
            // been loaded.
            normalTextBoxBackground = textBoxJPEGQuality.Background;

            // Starts on CNV_METHOD_DEFAULT and DOCX output. Because GenerateMainCode treats RTF,
            // not DOCX, as the format it may leave out, freshly generated code sets
            // OutputDocumentFormat unless the user picks RTF.
            comboBoxConversionMethod.SelectedIndex = 0;
            comboBoxOutputDocumentFormat.SelectedIndex = 2;

            // Index 1 is OPT_BKMK_PAGE_START, the bookmark value GenerateMainCode omits from
            // generated code, so an untouched form produces no bookmark line.
            comboBoxConvertBookmarks.SelectedIndex = 1;

            comboBoxOcrOption.SelectedIndex = 0;

            comboBoxDocumentType.SelectedIndex = 0;

            // The 64-bit registry value is read first, then the 32-bit one, and then the default
            // install path. Registry.GetValue returns the given default when the value is missing,
            // and null when the key itself is missing. The same order applies to RtfPath below.
            string  programPath = (string)Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\BCL Technologies\easyConverter SDK 5", @"ProgramPath64", String.Empty);
            if(String.IsNullOrEmpty(programPath))
                programPath = (string)Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\BCL Technologies\easyConverter SDK 5", @"ProgramPath", String.Empty);
            if(String.IsNullOrEmpty(programPath))
                programPath = @"c:\Program Files\BCL Technologies\easyConverter SDK 5\Common\";

            programPathWord = (string)Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\BCL Technologies\easyConverter SDK 5", @"RtfPath64", String.Empty);
            if(String.IsNullOrEmpty(programPathWord))
                programPathWord = (string)Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\BCL Technologies\easyConverter SDK 5", @"RtfPath", String.Empty);
            if(String.IsNullOrEmpty(programPathWord))
                programPathWord = @"c:\Program Files\BCL Technologies\easyConverter SDK 5\Rtf\";

            // Tested against programPath, the common folder, not against the Rtf folder held in
            // programPathWord.
            oem = !File.Exists(Path.Combine(programPath, "MachineID-Console.exe"));

            pageCodeView = new PageCodeView();

            // The language list starts without PHP and Python; each is appended only when its
            // module file is present, since saving such a project copies that file out of
            // programPathWord.
            if(File.Exists(Path.Combine(programPathWord, "PDF2Word.php")))
            {
                System.Windows.Controls.ComboBoxItem    itemPHP = new System.Windows.Controls.ComboBoxItem();
                itemPHP.Content = "PHP";
                comboBoxLangauge.Items.Add(itemPHP);
            }
            if(File.Exists(Path.Combine(programPathWord, "PDF2Word.py")))
            {
                System.Windows.Controls.ComboBoxItem    itemPython = new System.Windows.Controls.ComboBoxItem();
                itemPython.Content = "Python";
                comboBoxLangauge.Items.Add(itemPython);
            }
            // Selects C# as the starting language; DoRefreshCode, SaveProject and the timer later
            // read this Text as the language key.
            comboBoxLangauge.Text = "C#";

            windowRun = new WindowRun();

            saveExeFileDialog = new SaveFileDialog();
            saveExeFileDialog.DefaultExt = "exe";
            saveExeFileDialog.Filter = "Executable Files|*.exe";

            // Created and wired here but started only in buttonViewCode_Click.
            timer1 = new DispatcherTimer();
            timer1.Tick += new EventHandler(timer1_Tick);
            timer1.Interval = new TimeSpan(0, 0, 2);
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Fits the window height to its content once, then switches back to manual sizing so
            // buttonViewCode_Click can set Height itself when the code view appears.
            SizeToContent = System.Windows.SizeToContent.Height;
            SizeToContent = System.Windows.SizeToContent.Manual;
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            // Quit is called on windowRun here because that window is created once and kept for
            // the main window's whole life rather than per Run.
            windowRun.Quit();
        }

        /// <summary>
        /// Maps the output format index to the file extension passed to the run window and to
        /// generated form designers; an unknown index falls back to docx, unlike the enum getters
        /// below, which throw.
        /// </summary>
        private string GetOutputExt()
        {
            switch(comboBoxOutputDocumentFormat.SelectedIndex)
            {
                case 0:     return "rtf";
                case 1:     return "doc";
                case 2:     return "docx";
                default:    return "docx";
            }
        }
        /// <summary>
        /// Save-dialog filter matching GetOutputExt index for index; the two switches must stay in
        /// step.
        /// </summary>
        private string GetOutputFilter()
        {
            switch(comboBoxOutputDocumentFormat.SelectedIndex)
            {
                case 0:     return "RTF Files|*.rtf";
                case 1:     return "DOC Files|*.doc";
                case 2:     return "DOCX Files|*.docx";
                default:    return "DOCX Files|*.docx";
            }
        }

        /// <summary>
        /// Checks the two JPEG quality boxes (integers 5 to 100) and the two timeout boxes (any
        /// text that parses as a double). MessageBox mode shows a message and returns false at the
        /// first bad box; Highlight mode checks all four, painting bad ones pink and restoring good
        /// ones; Silent only returns the result. Example: JPEG text "3" fails the range test and
        /// "75.5" fails int parsing. Parsing uses the current culture.
        /// </summary>
        private bool ValidateControls(ValidationMode validationMode)
        {
            // Before load, validation is skipped and reported as passing; TextChanged handlers
            // call this while the window is being built, when the boxes and the saved background
            // may not be ready yet.
            if(!IsLoaded)
                return true;

            bool    valid = true;
            int     iValue;
            if(!int.TryParse(textBoxJPEGQuality.Text, out iValue) || iValue<5 || iValue>100)
            {
                valid = false;
                if(validationMode==ValidationMode.MessageBox)
                {
                    MessageBox.Show("'JPEG Quality' must be an integer number between 5 - 100");
                    return false;
                }
                else if(validationMode==ValidationMode.Highlight)
                {
                    textBoxJPEGQuality.Background = System.Windows.Media.Brushes.Pink;
                }
            }
            else
            {
                if(validationMode==ValidationMode.Highlight)
                {
                    textBoxJPEGQuality.Background = normalTextBoxBackground;
                }
            }

            // This second JPEG box is checked on its own, although the two TextChanged handlers
            // below copy each box's text into the other.
            if(!int.TryParse(textBoxDrakeJPEGQuality.Text, out iValue) || iValue<5 || iValue>100)
            {
                valid = false;
                if(validationMode==ValidationMode.MessageBox)
                {
                    MessageBox.Show("'JPEG Quality' must be an integer number between 5 - 100");
                    return false;
                }
                else if(validationMode==ValidationMode.Highlight)
                {
                    textBoxDrakeJPEGQuality.Background = System.Windows.Media.Brushes.Pink;
                }
            }
            else
            {
                if(validationMode==ValidationMode.Highlight)
                {
                    textBoxDrakeJPEGQuality.Background = normalTextBoxBackground;
                }
            }

            double  dValue;
            // Timeouts accept any double, zero and negatives included; only the parse is checked.
            // GetPDF2WordSettings and GenerateMainCode later multiply by 1000 to get milliseconds.
            if(!double.TryParse(textBoxWordTimeout.Text, out dValue))
            {
                valid = false;
                if(validationMode==ValidationMode.MessageBox)
                {
                    MessageBox.Show("'Page conversion timeout' must be a number");
                    return false;
                }
                else if(validationMode==ValidationMode.Highlight)
                {
                    textBoxWordTimeout.Background = System.Windows.Media.Brushes.Pink;
                }
            }
            else
            {
                if(validationMode==ValidationMode.Highlight)
                {
                    textBoxWordTimeout.Background = normalTextBoxBackground;
                }
            }

            if(!double.TryParse(textBoxFileConversionTimeout.Text, out dValue))
            {
                valid = false;
                if(validationMode==ValidationMode.MessageBox)
                {
                    MessageBox.Show("'File conversion timeout' must be a number");
                    return false;
                }
                else if(validationMode==ValidationMode.Highlight)
                {
                    textBoxFileConversionTimeout.Background = System.Windows.Media.Brushes.Pink;
                }
            }
            else
            {
                if(validationMode==ValidationMode.Highlight)
                {
                    textBoxFileConversionTimeout.Background = normalTextBoxBackground;
                }
            }

            return valid;
        }

        /// <summary>
        /// Index order 0 to 3 must match the combo box items; any other index, including -1 for no
        /// selection, throws. Run, view code, save and build each catch that and show the message,
        /// while RefreshCode swallows it.
        /// </summary>
        private BCL.easyConverter.Word.optConversionMethod GetConversionMethodEnum()
        {
            switch(comboBoxConversionMethod.SelectedIndex)
            {
                case 0:     return BCL.easyConverter.Word.optConversionMethod.CNV_METHOD_DEFAULT;
                case 1:     return BCL.easyConverter.Word.optConversionMethod.CNV_METHOD_USE_SPACES_AND_TABS;
                case 2:     return BCL.easyConverter.Word.optConversionMethod.CNV_METHOD_USE_TEXTBOXES;
                case 3:     return BCL.easyConverter.Word.optConversionMethod.CNV_METHOD_TEXT_FLOW;
                default:    throw new Exception("Invalid conversion method");
            }
        }
        /// <summary>
        /// Returns the same member as GetConversionMethodEnum but as its name, for code generation;
        /// the two switches must keep the same order.
        /// </summary>
        private string GetConversionMethodStr()
        {
            switch(comboBoxConversionMethod.SelectedIndex)
            {
                case 0:     return "CNV_METHOD_DEFAULT";
                case 1:     return "CNV_METHOD_USE_SPACES_AND_TABS";
                case 2:     return "CNV_METHOD_USE_TEXTBOXES";
                case 3:     return "CNV_METHOD_TEXT_FLOW";
                default:    throw new Exception("Invalid conversion method");
            }
        }

        /// <summary>
        /// RTF ignores the flag. For DOC and DOCX the _VIA_OFFICE variant is chosen whenever
        /// checkBoxMSWord is checked or any non-default conversion method is selected. Example:
        /// DOCX with CNV_METHOD_TEXT_FLOW gives OPT_OUTPUT_DOCX_VIA_OFFICE even if the box was
        /// never touched; DOCX with the default method and the box clear gives OPT_OUTPUT_DOCX.
        /// </summary>
        private BCL.easyConverter.Word.optOutputDocumentFormat GetOutputDocumentFormatEnum()
        {
            bool    bUseMSWord = (checkBoxMSWord.IsChecked==true || GetConversionMethodEnum()!=BCL.easyConverter.Word.optConversionMethod.CNV_METHOD_DEFAULT);

            switch(comboBoxOutputDocumentFormat.SelectedIndex)
            {
                case 0:     return BCL.easyConverter.Word.optOutputDocumentFormat.OPT_OUTPUT_RTF;
                case 1:     return (bUseMSWord ? BCL.easyConverter.Word.optOutputDocumentFormat.OPT_OUTPUT_DOC_VIA_OFFICE : BCL.easyConverter.Word.optOutputDocumentFormat.OPT_OUTPUT_DOC);
                case 2:     return (bUseMSWord ? BCL.easyConverter.Word.optOutputDocumentFormat.OPT_OUTPUT_DOCX_VIA_OFFICE : BCL.easyConverter.Word.optOutputDocumentFormat.OPT_OUTPUT_DOCX);
                default:    throw new Exception("Invalid output document format");
            }
        }
        /// <summary>
        /// Text twin of GetOutputDocumentFormatEnum; it computes the same flag, so both name the
        /// same member for the same form state.
        /// </summary>
        private string GetOutputDocumentFormatStr()
        {
            bool    bUseMSWord = (checkBoxMSWord.IsChecked==true || GetConversionMethodEnum()!=BCL.easyConverter.Word.optConversionMethod.CNV_METHOD_DEFAULT);

            switch(comboBoxOutputDocumentFormat.SelectedIndex)
            {
                case 0:     return "OPT_OUTPUT_RTF";
                case 1:     return (bUseMSWord ? "OPT_OUTPUT_DOC_VIA_OFFICE" : "OPT_OUTPUT_DOC");
                case 2:     return (bUseMSWord ? "OPT_OUTPUT_DOCX_VIA_OFFICE" : "OPT_OUTPUT_DOCX");
                default:    throw new Exception("Invalid output document format");
            }
        }

        /// <summary>
        /// Index 1, OPT_BKMK_PAGE_START, is the constructor's starting selection.
        /// </summary>
        private BCL.easyConverter.Word.optBkmk GetConvertBookmarksEnum()
        {
            switch(comboBoxConvertBookmarks.SelectedIndex)
            {
                case 0:     return BCL.easyConverter.Word.optBkmk.OPT_BKMK_NONE;
                case 1:     return BCL.easyConverter.Word.optBkmk.OPT_BKMK_PAGE_START;
                case 2:     return BCL.easyConverter.Word.optBkmk.OPT_BKMK_PDF_EXTRACT;
                default:    throw new Exception("Invalid convert bookmarks");
            }
        }
        /// <summary>
        /// Name form of GetConvertBookmarksEnum for generated code, in the same index order.
        /// </summary>
        private string GetConvertBookmarksStr()
        {
            switch(comboBoxConvertBookmarks.SelectedIndex)
            {
                case 0:     return "OPT_BKMK_NONE";
                case 1:     return "OPT_BKMK_PAGE_START";
                case 2:     return "OPT_BKMK_PDF_EXTRACT";
                default:    throw new Exception("Invalid convert bookmarks");
            }
        }

        /// <summary>
        /// Index 0, OPT_OCR_TEXT_IMAGE, is both the starting selection and the value
        /// GenerateMainCode omits.
        /// </summary>
        private BCL.easyConverter.Word.optOcr GetOcrOptionEnum()
        {
            switch(comboBoxOcrOption.SelectedIndex)
            {
                case 0:     return BCL.easyConverter.Word.optOcr.OPT_OCR_TEXT_IMAGE;
                case 1:     return BCL.easyConverter.Word.optOcr.OPT_OCR_TEXTONLY;
                case 2:     return BCL.easyConverter.Word.optOcr.OPT_OCR_IMAGEONLY;
                default:    throw new Exception("Invalid OCR option");
            }
        }
        /// <summary>
        /// Name form of GetOcrOptionEnum, in the same index order.
        /// </summary>
        private string GetOcrOptionStr()
        {
            switch(comboBoxOcrOption.SelectedIndex)
            {
                case 0:     return "OPT_OCR_TEXT_IMAGE";
                case 1:     return "OPT_OCR_TEXTONLY";
                case 2:     return "OPT_OCR_IMAGEONLY";
                default:    throw new Exception("Invalid OCR option");
            }
        }

        /// <summary>
        /// Emitted in generated code only for non-default conversion methods; index 0,
        /// DOCTYPE_SINGLE_COLUMN, is the value left out there.
        /// </summary>
        private BCL.easyConverter.Word.optDocumentType GetDocumentTypeEnum()
        {
            switch(comboBoxDocumentType.SelectedIndex)
            {
                case 0:     return BCL.easyConverter.Word.optDocumentType.DOCTYPE_SINGLE_COLUMN;
                case 1:     return BCL.easyConverter.Word.optDocumentType.DOCTYPE_MULTI_COLUMN;
                case 2:     return BCL.easyConverter.Word.optDocumentType.DOCTYPE_PLEADING;
                default:    throw new Exception("Invalid OCR option");
            }
        }
        /// <summary>
        /// Name form of GetDocumentTypeEnum, in the same index order.
        /// </summary>
        private string GetDocumentTypeStr()
        {
            switch(comboBoxDocumentType.SelectedIndex)
            {
                case 0:     return "DOCTYPE_SINGLE_COLUMN";
                case 1:     return "DOCTYPE_MULTI_COLUMN";
                case 2:     return "DOCTYPE_PLEADING";
                default:    throw new Exception("Invalid OCR option");
            }
        }

        /// <summary>
        /// Wraps ValidateControls for action entry points: true means a message on the first bad
        /// box, false means checking with no visible change.
        /// </summary>
        private bool ValidateProgram(bool showMessages)
        {
            return ValidateControls(showMessages ? ValidationMode.MessageBox : ValidationMode.Silent);
        }

        /// <summary>
        /// Builds the settings object handed to windowRun for a test run. Unlike GenerateMainCode
        /// it copies every option from both settings tabs, whatever the conversion method.
        /// Unparsable text falls back to 75 for JPEG quality and 300 seconds for each timeout;
        /// timeouts are entered in seconds and stored as whole milliseconds. Example: "12.5"
        /// becomes 12500 and "0.0004" truncates to 0.
        /// </summary>
        private PDF2WordSettings GetPDF2WordSettings()
        {
            PDF2WordSettings    pdf2WordSettings;
            int                 iValue;
            double              dValue;

            pdf2WordSettings = new PDF2WordSettings();

            pdf2WordSettings.ConversionMethod = GetConversionMethodEnum();
            pdf2WordSettings.OutputDocumentFormat = GetOutputDocumentFormatEnum();
            pdf2WordSettings.Sandboxed = checkBoxSandboxed.IsChecked==true;

            // The range is not checked here; callers validate first, so the fallback only matters
            // when this runs on unvalidated text.
            if(!int.TryParse(textBoxJPEGQuality.Text, out iValue))
                iValue = 75;
            pdf2WordSettings.JPEGQuality = iValue;

            pdf2WordSettings.ConnectHyphens = checkBoxConnectHyphens.IsChecked==true;
            pdf2WordSettings.ShrinkCharacterSpacing = checkBoxShrinkCharacterSpacing.IsChecked==true;
            pdf2WordSettings.MatchPDFLineBreaks = checkBoxMatchPDFLineBreaks.IsChecked==true;
            pdf2WordSettings.RemoveHiddenText = checkBoxRemoveHiddenText.IsChecked==true;
            pdf2WordSettings.AdjustFonts = checkBoxAdjustFonts.IsChecked==true;
            pdf2WordSettings.WordpadImages = checkBoxWordpadImages.IsChecked==true;
            pdf2WordSettings.ConvertBookmarks = GetConvertBookmarksEnum();
            pdf2WordSettings.OcrOption = GetOcrOptionEnum();

            pdf2WordSettings.DocumentType = GetDocumentTypeEnum();
            pdf2WordSettings.ExtractText = checkBoxExtractText.IsChecked==true;
            pdf2WordSettings.ExtractImages = checkBoxExtractImages.IsChecked==true;
            pdf2WordSettings.AdjustSpacing = checkBoxAdjustSpacing.IsChecked==true;
            pdf2WordSettings.DetectHeader = checkBoxDetectHeader.IsChecked==true;
            pdf2WordSettings.ExtractHyperlinks = checkBoxExtractHyperlinks.IsChecked==true;
            pdf2WordSettings.MergeText = checkBoxMergeText.IsChecked==true;
            pdf2WordSettings.MergeParagraphs = checkBoxMergeParagraphs.IsChecked==true;
            pdf2WordSettings.ShrinkFonts = checkBoxShrinkFonts.IsChecked==true;
            pdf2WordSettings.AdjustFontNames = checkBoxAdjustFontNames.IsChecked==true;

            if(!double.TryParse(textBoxWordTimeout.Text, out dValue))
                dValue = 300.0;
            // Seconds to milliseconds, truncated by the int cast; values above 2147483.647 seconds
            // no longer fit an int after multiplying.
            pdf2WordSettings.WordConversionTimeout = (int)(dValue*1000.0);

            if(!double.TryParse(textBoxFileConversionTimeout.Text, out dValue))
                dValue = 300.0;
            pdf2WordSettings.FileConversionTimeout = (int)(dValue*1000.0);

            return pdf2WordSettings;
        }

        /// <summary>
        /// Produces a complete source file for language ("VB.NET", "Java", "PHP", "Python";
        /// anything else is C#). The generator receives only statements for settings that differ
        /// from the baselines tested below, and its text is placed between a language-specific
        /// header and footer. For C# and VB.NET, gui gives a RunProgram called from a Main that
        /// either converts two command-line files or opens FormRun; without gui it gives a plain
        /// console Main. Java, PHP and Python output does not depend on gui.
        /// </summary>
        private string GenerateMainCode(string language, bool gui)
        {
            ICodeGenerator  generator;
            string          header = "";
            string          footer = "";

            switch(language)
            {
            // The VB.NET header nests the body in a Module and a Sub, so Tab is called twice
            // before any statement; Java also uses two for class and main, C# three for namespace,
            // class and method, and PHP and Python none, since their body is top level.
            case "VB.NET":  generator = new VBNetGenerator();
                            generator.Tab();
                            generator.Tab();
                            // With gui the body becomes RunProgram, which receives pdf2word as a
                            // parameter; the footer supplies the Main that constructs it, so the
                            // statements generated below must not construct it again.
                            if(gui)
                                header = "Imports System.Windows.Forms\r\nImports BCL.easyConverter.Word\r\n\r\nModule TestPDF2Word\r\n   Public Sub RunProgram(pdf2word As PDF2Word, inputFileName As String, outputFileName As String)\r\n";
                            else
                                header = "Imports BCL.easyConverter.Word\r\n\r\nModule TestPDF2Word\r\n   Sub Main(Args As String())\r\n      If Args.Length <> 2 Then\r\n         Return\r\n      End If\r\n\r\n      Dim inputFileName As String = Args(0)\r\n      Dim outputFileName As String = Args(1)\r\n";
                            if(gui)
                                footer = "   End Sub\r\n\r\n   Sub Main(Args As String())\r\n      If Args.Length = 2 Then\r\n         Dim inputFileName As String = Args(0)\r\n         Dim outputFileName As String = Args(1)\r\n         Dim pdf2word As New PDF2Word()\r\n         Try\r\n            RunProgram(pdf2word, inputFileName, outputFileName)\r\n         Catch ex As PDF2WordException\r\n            System.Console.WriteLine(ex.Message)\r\n         Finally\r\n            pdf2word.Dispose()\r\n         End Try\r\n      Else\r\n         If Environment.OSVersion.Version.Major >= 6 Then\r\n            SetProcessDPIAware()\r\n         End If\r\n         Application.EnableVisualStyles()\r\n         Application.SetCompatibleTextRenderingDefault(False)\r\n         Application.Run(New FormRun())\r\n      End If\r\n   End Sub\r\n\r\n   Declare Function SetProcessDPIAware Lib \"user32.dll\" () As Boolean\r\n\r\nEnd Module\r\n";
                            else
                                footer = "   End Sub\r\nEnd Module\r\n";
                            break;
            case "Java":    generator = new JavaGenerator();
                            generator.Tab();
                            generator.Tab();
                            // Java paths are made canonical so the converter gets full paths even
                            // when the arguments are relative.
                            header = "import com.bcl.easyconverter.word.*;\r\nimport java.io.File;\r\n\r\npublic class TestPDF2Word\r\n{\r\n   public static void main(String[] args) throws Exception\r\n   {\r\n      if(args.length != 2)\r\n         return;\r\n\r\n      File inputFile = new File(args[0]);\r\n      String inputFileName = inputFile.getCanonicalPath();\r\n\r\n      File outputFile = new File(args[1]);\r\n      String outputFileName = outputFile.getCanonicalPath();\r\n\r\n";
                            footer = "   }\r\n}\r\n";
                            break;
            case "PHP":     generator = new PHPGenerator();
                            // PHP's $argv includes the script name, hence the count of 3. The
                            // output path is rebuilt from its folder's realpath plus the basename
                            // because realpath needs an existing path and the output file does not
                            // exist yet.
                            header = "<?php\r\nrequire(\"PDF2Word.php\");\r\n\r\nif(count($argv) != 3)\r\n{\r\n   echo \"Please pass input file name and output file name.\\n\";\r\n   return;\r\n}\r\n$inputFileName = realpath($argv[1]);\r\nif(!file_exists(dirname($argv[2])))\r\n{\r\n   echo \"Invalid output file name.\\n\";\r\n	return;\r\n}\r\n$outputFileName = rtrim(realpath(dirname($argv[2])), DIRECTORY_SEPARATOR) . DIRECTORY_SEPARATOR . basename($argv[2]);\r\n\r\n";
                            footer = "?>\r\n";
                            break;
            case "Python":  generator = new PythonGenerator();
                            // Python's sys.argv also includes the script name, so three entries
                            // mean two file arguments.
                            header = "import PDF2Word\r\nimport sys\r\nimport os.path\r\n\r\nif len(sys.argv) != 3:\r\n   print(\"Please pass input file name and output file name.\")\r\n   sys.exit()\r\ninputFileName = os.path.realpath(sys.argv[1])\r\noutputFileName = os.path.realpath(sys.argv[2])\r\n\r\n";
                            footer = "";
                            break;
            default:        generator = new CsharpGenerator();
                            generator.Tab();
                            generator.Tab();
                            generator.Tab();
                            if(gui)
                                header = "using System;\r\nusing System.Windows.Forms;\r\nusing BCL.easyConverter.Word;\r\n\r\nnamespace TestPDF2Word\r\n{\r\n   class Program\r\n   {\r\n      public static void RunProgram(PDF2Word pdf2word, string inputFileName, string outputFileName)\r\n      {\r\n";
                            else
                                header = "using BCL.easyConverter.Word;\r\n\r\nnamespace TestPDF2Word\r\n{\r\n   class Program\r\n   {\r\n      static void Main(string[] args)\r\n      {\r\n         if(args.Length != 2)\r\n            return;\r\n\r\n         string inputFileName = args[0];\r\n         string outputFileName = args[1];\r\n";
                            if(gui)
                                footer = "      }\r\n\r\n      [STAThread]\r\n      static void Main(string[] args)\r\n      {\r\n         if(args.Length == 2)\r\n         {\r\n            string inputFileName = args[0];\r\n            string outputFileName = args[1];\r\n            PDF2Word pdf2word = new PDF2Word();\r\n            try\r\n            {\r\n               RunProgram(pdf2word, inputFileName, outputFileName);\r\n            }\r\n            catch(PDF2WordException ex)\r\n            {\r\n               System.Console.WriteLine(ex.Message);\r\n            }\r\n            finally\r\n            {\r\n               pdf2word.Dispose();\r\n            }\r\n         }\r\n         else\r\n         {\r\n            if(Environment.OSVersion.Version.Major >= 6)\r\n               SetProcessDPIAware();\r\n            Application.EnableVisualStyles();\r\n            Application.SetCompatibleTextRenderingDefault(false);\r\n            Application.Run(new FormRun());\r\n         }\r\n      }\r\n\r\n      [System.Runtime.InteropServices.DllImport(\"user32.dll\")]\r\n      private static extern bool SetProcessDPIAware();\r\n   }\r\n}\r\n";
                            else
                                footer = "      }\r\n   }\r\n}\r\n";
                            break;
            }

            // Construct the pdf converter

            if(!gui || language=="Java" || language=="PHP" || language=="Python")
            {
                // Skipped only for gui C# and VB.NET, whose footer already creates pdf2word and
                // wraps RunProgram in try, catch and finally; every other case builds the object
                // and opens the try block here, closed after ConvertToWord below.
                generator.DeclareAndConstruct("PDF2Word", "pdf2word");
                generator.End();
                generator.Try();
            }

            // check each setting to see if it's non-default

            if(GetConversionMethodEnum()!=BCL.easyConverter.Word.optConversionMethod.CNV_METHOD_DEFAULT)
            {
                // Each block pairs SetProperty with one Arg call and End to emit one assignment;
                // the order of blocks here is the statement order in the generated code.
                generator.SetProperty("pdf2word", "ConversionMethod");
                generator.ArgEnum("optConversionMethod", GetConversionMethodStr());
                generator.End();
            }

            // The omitted baseline is OPT_OUTPUT_RTF; the _VIA_OFFICE choice made in
            // GetOutputDocumentFormatStr reaches the generated value unchanged.
            if(GetOutputDocumentFormatEnum()!=BCL.easyConverter.Word.optOutputDocumentFormat.OPT_OUTPUT_RTF)
            {
                generator.SetProperty("pdf2word", "OutputDocumentFormat");
                generator.ArgEnum("optOutputDocumentFormat", GetOutputDocumentFormatStr());
                generator.End();
            }

            // Sandboxed is written only when the box is cleared, so the emitted value is always
            // false; an indeterminate (null) state emits nothing.
            if(checkBoxSandboxed.IsChecked==false)
            {
                generator.SetProperty("pdf2word", "Sandboxed");
                generator.ArgBool(checkBoxSandboxed.IsChecked == true);
                generator.End();
            }

            // Parsed again from the text with the same fallback 75, which is also the baseline, so
            // unparsable text emits nothing.
            int iValue;
            if(!int.TryParse(textBoxJPEGQuality.Text, out iValue))
                iValue = 75;

            if(iValue!=75)
            {
                generator.SetProperty("pdf2word", "JpegQuality");
                generator.ArgInt(iValue);
                generator.End();
            }

            // Only options for the chosen method reach the code: this branch covers
            // CNV_METHOD_DEFAULT and the else branch every other method. Options on the other tab
            // keep their values in the form but are not emitted.
            if(GetConversionMethodEnum()==BCL.easyConverter.Word.optConversionMethod.CNV_METHOD_DEFAULT)
            {
                if(checkBoxConnectHyphens.IsChecked==true)
                {
                    generator.SetProperty("pdf2word", "ConnectHyphens");
                    generator.ArgBool(checkBoxConnectHyphens.IsChecked == true);
                    generator.End();
                }

                if(checkBoxShrinkCharacterSpacing.IsChecked==true)
                {
                    generator.SetProperty("pdf2word", "ShrinkCharacterSpacingToPreventWrap");
                    generator.ArgBool(checkBoxShrinkCharacterSpacing.IsChecked == true);
                    generator.End();
                }

                if(checkBoxMatchPDFLineBreaks.IsChecked==true)
                {
                    generator.SetProperty("pdf2word", "MatchPDFLineBreaks");
                    generator.ArgBool(checkBoxMatchPDFLineBreaks.IsChecked == true);
                    generator.End();
                }

                if(checkBoxRemoveHiddenText.IsChecked==false)
                {
                    generator.SetProperty("pdf2word", "RemoveHiddenText");
                    generator.ArgBool(checkBoxRemoveHiddenText.IsChecked == true);
                    generator.End();
                }

                if(checkBoxAdjustFonts.IsChecked==false)
                {
                    // This option is inverted: a cleared box emits DoNotAdjustFonts set to true,
                    // and a checked box emits nothing.
                    generator.SetProperty("pdf2word", "DoNotAdjustFonts");
                    generator.ArgBool(checkBoxAdjustFonts.IsChecked==false);
                    generator.End();
                }

                if(checkBoxWordpadImages.IsChecked==true)
                {
                    generator.SetProperty("pdf2word", "WordpadImages");
                    generator.ArgBool(checkBoxWordpadImages.IsChecked == true);
                    generator.End();
                }

                // Omitted for OPT_BKMK_PAGE_START, the constructor's starting selection.
                if(GetConvertBookmarksEnum()!=BCL.easyConverter.Word.optBkmk.OPT_BKMK_PAGE_START)
                {
                    generator.SetProperty("pdf2word", "ConvertBookmarks");
                    generator.ArgEnum("optBkmk", GetConvertBookmarksStr());
                    generator.End();
                }

                if(GetOcrOptionEnum()!=BCL.easyConverter.Word.optOcr.OPT_OCR_TEXT_IMAGE)
                {
                    generator.SetProperty("pdf2word", "OcrOption");
                    generator.ArgEnum("optOcr", GetOcrOptionStr());
                    generator.End();
                }
            }
            else
            {
                if(GetDocumentTypeEnum()!=BCL.easyConverter.Word.optDocumentType.DOCTYPE_SINGLE_COLUMN)
                {
                    generator.SetProperty("pdf2word", "DocumentType");
                    generator.ArgEnum("optDocumentType", GetDocumentTypeStr());
                    generator.End();
                }

                // In this branch ExtractText, ExtractImages, MergeText, MergeParagraphs,
                // ShrinkFonts and AdjustFontNames are emitted only when cleared (value false),
                // while AdjustSpacing, DetectHeader and ExtractHyperlinks are emitted only when
                // checked (value true).
                if(checkBoxExtractText.IsChecked==false)
                {
                    generator.SetProperty("pdf2word", "ExtractText");
                    generator.ArgBool(checkBoxExtractText.IsChecked == true);
                    generator.End();
                }

                if(checkBoxExtractImages.IsChecked==false)
                {
                    generator.SetProperty("pdf2word", "ExtractImages");
                    generator.ArgBool(checkBoxExtractImages.IsChecked == true);
                    generator.End();
                }

                if(checkBoxAdjustSpacing.IsChecked==true)
                {
                    generator.SetProperty("pdf2word", "AdjustSpacing");
                    generator.ArgBool(checkBoxAdjustSpacing.IsChecked == true);
                    generator.End();
                }

                if(checkBoxDetectHeader.IsChecked==true)
                {
                    generator.SetProperty("pdf2word", "DetectHeader");
                    generator.ArgBool(checkBoxDetectHeader.IsChecked == true);
                    generator.End();
                }

                if(checkBoxExtractHyperlinks.IsChecked==true)
                {
                    generator.SetProperty("pdf2word", "ExtractHyperlinks");
                    generator.ArgBool(checkBoxExtractHyperlinks.IsChecked == true);
                    generator.End();
                }

                if(checkBoxMergeText.IsChecked==false)
                {
                    generator.SetProperty("pdf2word", "MergeText");
                    generator.ArgBool(checkBoxMergeText.IsChecked == true);
                    generator.End();
                }

                if(checkBoxMergeParagraphs.IsChecked==false)
                {
                    generator.SetProperty("pdf2word", "MergeParagraphs");
                    generator.ArgBool(checkBoxMergeParagraphs.IsChecked == true);
                    generator.End();
                }

                if(checkBoxShrinkFonts.IsChecked==false)
                {
                    generator.SetProperty("pdf2word", "ShrinkFonts");
                    generator.ArgBool(checkBoxShrinkFonts.IsChecked == true);
                    generator.End();
                }

                if(checkBoxAdjustFontNames.IsChecked==false)
                {
                    generator.SetProperty("pdf2word", "AdjustFontNames");
                    generator.ArgBool(checkBoxAdjustFontNames.IsChecked == true);
                    generator.End();
                }
            }

            // The comparison uses the truncated millisecond value, so text such as "300.0009"
            // becomes 300000 and emits nothing, while "300.5" emits 300500.
            double dValue;
            if(!double.TryParse(textBoxWordTimeout.Text, out dValue))
                dValue = 300.0;
            if((int)(dValue*1000.0)!=300000)
            {
                generator.SetProperty("pdf2word", "WordConversionTimeout");
                generator.ArgInt((int)(dValue*1000.0));
                generator.End();
            }

            if(!double.TryParse(textBoxFileConversionTimeout.Text, out dValue))
                dValue = 300.0;
            if((int)(dValue*1000.0)!=300000)
            {
                generator.SetProperty("pdf2word", "FileConversionTimeout");
                generator.ArgInt((int)(dValue*1000.0));
                generator.End();
            }

            // The conversion call passes the two path variables declared by the header, then an
            // empty string, 0 and -1 as fixed literals; no form setting affects these three.
            generator.Call("pdf2word", "ConvertToWord");
            generator.ArgVariable("inputFileName");
            generator.ArgVariable("outputFileName");
            generator.ArgString("");
            generator.ArgInt(0);
            generator.ArgInt(-1);
            generator.End();

            // Same condition as the construction above, so try, catch, finally and the dispose
            // call are generated exactly when the body constructed the object.
            if(!gui || language=="Java" || language=="PHP" || language=="Python")
            {
                generator.Catch("PDF2WordException", "ex");
                generator.WriteExceptionToConsole("ex");
                generator.Finally();
                generator.CallDispose("pdf2word");
                generator.End();
                generator.EndTry();
            }

            // Header and footer are fixed strings for each language and gui pair; only the middle
            // part changes with the settings.
            string  mainCode = header + generator.ToString() + footer;
            return mainCode;
        }

        /// <summary>
        /// Always generates the console form (gui false), so the viewed code differs from saved and
        /// built projects, which use gui true. Exceptions from the enum getters pass to the caller;
        /// the result is always true.
        /// </summary>
        private bool DoRefreshCode(string language)
        {
            string  code;

            code = GenerateMainCode(language, false);

            pageCodeView.UpdateCode(code);
            return true;
        }

        /// <summary>
        /// Writes a project for language into path, which SaveProject has already created. All
        /// target files are checked first, and any existing one stops the save with an overwrite
        /// warning before anything is written. Exceptions from the writes propagate to SaveProject.
        /// Returns false on a conflict or a failed module copy.
        /// </summary>
        private bool DoSaveProject(string language, string path)
        {
            bool    saved = false;
            string  mainCode = GenerateMainCode(language, true);

            // Java gets the generated program plus build and run batch files from
            // ProjectGenerator.
            if(language=="Java")
            {
                string          filenameProgram = Path.Combine(path, "TestPDF2Word.java");
                string          filenameBuild = Path.Combine(path, "build.bat");
                string          filenameRun = Path.Combine(path, "TestPDF2Word.bat");

                if(File.Exists(filenameProgram))
                {
                    ErrorFileExists(filenameProgram);
                    return false;
                }

                if(File.Exists(filenameBuild))
                {
                    ErrorFileExists(filenameBuild);
                    return false;
                }

                if(File.Exists(filenameRun))
                {
                    ErrorFileExists(filenameRun);
                    return false;
                }

                ProjectGenerator    generator = new ProjectGenerator();

                File.WriteAllText(filenameProgram, mainCode);
                File.WriteAllText(filenameBuild, generator.GetJavaBuildBat());
                File.WriteAllText(filenameRun, generator.GetJavaRunBat());

                saved = true;
            }
            else if(language=="PHP")
            {
                string          filenameProgram = Path.Combine(path, "TestPDF2Word.php");
                string          filenameRun = Path.Combine(path, "TestPDF2Word.bat");
                string          filenamePDF2Word = Path.Combine(path, "PDF2Word.php");

                if(File.Exists(filenameProgram))
                {
                    ErrorFileExists(filenameProgram);
                    return false;
                }

                if(File.Exists(filenameRun))
                {
                    ErrorFileExists(filenameRun);
                    return false;
                }

                if(File.Exists(filenamePDF2Word))
                {
                    ErrorFileExists(filenamePDF2Word);
                    return false;
                }

                ProjectGenerator    generator = new ProjectGenerator();

                try
                {
                    // The module copy runs before the program file is written; if it fails, false
                    // is returned without a message and no program or run file is written.
                    File.Copy(Path.Combine(programPathWord, "PDF2Word.php"), filenamePDF2Word, true);
                }
                catch
                {
                    return false;
                }

                File.WriteAllText(filenameProgram, mainCode);
                // The run script forwards its first two arguments, which the PHP header reads as
                // $argv[1] and $argv[2].
                File.WriteAllText(filenameRun, "@php TestPDF2Word.php %1 %2");

                saved = true;
            }
            else if(language=="Python")
            {
                string          filenameProgram = Path.Combine(path, "TestPDF2Word.py");
                string          filenameRun = Path.Combine(path, "TestPDF2Word.bat");
                string          filenamePDF2Word = Path.Combine(path, "PDF2Word.py");

                if(File.Exists(filenameProgram))
                {
                    ErrorFileExists(filenameProgram);
                    return false;
                }

                if(File.Exists(filenameRun))
                {
                    ErrorFileExists(filenameRun);
                    return false;
                }

                if(File.Exists(filenamePDF2Word))
                {
                    ErrorFileExists(filenamePDF2Word);
                    return false;
                }

                ProjectGenerator    generator = new ProjectGenerator();

                try
                {
                    File.Copy(Path.Combine(programPathWord, "PDF2Word.py"), filenamePDF2Word, true);
                }
                catch
                {
                    return false;
                }

                File.WriteAllText(filenameProgram, mainCode);
                // Forwards two arguments, read by the Python header as sys.argv[1] and
                // sys.argv[2].
                File.WriteAllText(filenameRun, "@python TestPDF2Word.py %1 %2");

                saved = true;
            }
            else if(language=="VB.NET")
            {
                // VB.NET writes seven files: the generated program, the FormRun form, its designer
                // and resx, assembly info, solution and project. The designer receives the current
                // output extension and filter, so the saved form is tied to the format chosen at
                // save time.
                string          filenameAssemblyInfo = Path.Combine(path, "AssemblyInfo.vb");
                string          filenameProgram = Path.Combine(path, "TestPDF2Word.vb");
                string          filenameSln = Path.Combine(path, "TestPDF2Word.sln");
                string          filenameProj = Path.Combine(path, "TestPDF2Word.vbproj");
                string          filenameForm = Path.Combine(path, "FormRun.vb");
                string          filenameFormDesigner = Path.Combine(path, "FormRun.Designer.vb");
                string          filenameResx = Path.Combine(path, "FormRun.resx");
                if(File.Exists(filenameAssemblyInfo))
                {
                    ErrorFileExists(filenameAssemblyInfo);
                    return false;
                }

                if(File.Exists(filenameProgram))
                {
                    ErrorFileExists(filenameProgram);
                    return false;
                }

                if(File.Exists(filenameForm))
                {
                    ErrorFileExists(filenameForm);
                    return false;
                }

                if(File.Exists(filenameFormDesigner))
                {
                    ErrorFileExists(filenameFormDesigner);
                    return false;
                }

                if(File.Exists(filenameResx))
                {
                    ErrorFileExists(filenameResx);
                    return false;
                }

                if(File.Exists(filenameSln))
                {
                    ErrorFileExists(filenameSln);
                    return false;
                }

                if(File.Exists(filenameProj))
                {
                    ErrorFileExists(filenameProj);
                    return false;
                }

                ProjectGenerator    generator = new ProjectGenerator();

                File.WriteAllText(filenameProgram, mainCode);
                File.WriteAllText(filenameForm, generator.GetVbForm());
                File.WriteAllText(filenameFormDesigner, generator.GetVbFormDesigner(GetOutputExt(), GetOutputFilter()));
                File.WriteAllText(filenameResx, generator.GetVisualStudioResx());
                File.WriteAllText(filenameAssemblyInfo, generator.GetVbAssembly());
                File.WriteAllText(filenameSln, generator.GetVbSln());
                File.WriteAllText(filenameProj, generator.GetVbProj());

                saved = true;
            }
            else
            {
                // Any language other than Java, PHP, Python or VB.NET is saved as C#, matching the
                // default branch of GenerateMainCode; the seven files mirror the VB.NET set.
                string          filenameAssemblyInfo = Path.Combine(path, "AssemblyInfo.cs");
                string          filenameProgram = Path.Combine(path, "Program.cs");
                string          filenameSln = Path.Combine(path, "TestPDF2Word.sln");
                string          filenameProj = Path.Combine(path, "TestPDF2Word.csproj");
                string          filenameForm = Path.Combine(path, "FormRun.cs");
                string          filenameFormDesigner = Path.Combine(path, "FormRun.Designer.cs");
                string          filenameResx = Path.Combine(path, "FormRun.resx");
                if(File.Exists(filenameAssemblyInfo))
                {
                    ErrorFileExists(filenameAssemblyInfo);
                    return false;
                }

                if(File.Exists(filenameProgram))
                {
                    ErrorFileExists(filenameProgram);
                    return false;
                }

                if(File.Exists(filenameForm))
                {
                    ErrorFileExists(filenameForm);
                    return false;
                }

                if(File.Exists(filenameFormDesigner))
                {
                    ErrorFileExists(filenameFormDesigner);
                    return false;
                }

                if(File.Exists(filenameResx))
                {
                    ErrorFileExists(filenameResx);
                    return false;
                }

                if(File.Exists(filenameSln))
                {
                    ErrorFileExists(filenameSln);
                    return false;
                }

                if(File.Exists(filenameProj))
                {
                    ErrorFileExists(filenameProj);
                    return false;
                }

                ProjectGenerator    generator = new ProjectGenerator();

                File.WriteAllText(filenameProgram, mainCode);
                File.WriteAllText(filenameForm, generator.GetCsForm());
                File.WriteAllText(filenameFormDesigner, generator.GetCsFormDesigner(GetOutputExt(), GetOutputFilter()));
                File.WriteAllText(filenameResx, generator.GetVisualStudioResx());
                File.WriteAllText(filenameAssemblyInfo, generator.GetCsAssembly());
                File.WriteAllText(filenameSln, generator.GetCsSln());
                File.WriteAllText(filenameProj, generator.GetCsProj());

                saved = true;
            }

            return saved;
        }

        /// <summary>
        /// Compiles an x86 Windows executable in memory from four C# sources: assembly info,
        /// FormRun, its designer with the current output extension and filter, and the gui form of
        /// the main code. The SDK assembly is referenced from ProjectGenerator.GetInstallDirRtf(),
        /// with System, System.Drawing and System.Windows.Forms. Success means the compiler's
        /// Errors collection is empty; no compiler messages are shown to the user.
        /// </summary>
        private bool DoBuildExe(string exeFilename)
        {
            ProjectGenerator            generator = new ProjectGenerator();
            CSharpCodeProvider          cscp = new CSharpCodeProvider();
            System.CodeDom.Compiler.CompilerParameters
                                        cp = new System.CodeDom.Compiler.CompilerParameters();
            System.CodeDom.Compiler.CompilerResults
                                        cr;

            cp.ReferencedAssemblies.Add(ProjectGenerator.GetInstallDirRtf() + @"\BCL.easyConverter.Word.dll");
            cp.ReferencedAssemblies.Add(@"System.dll");
            cp.ReferencedAssemblies.Add(@"System.Drawing.dll");
            cp.ReferencedAssemblies.Add(@"System.Windows.Forms.dll");
            cp.GenerateExecutable = true;
            // /target:winexe builds a Windows-subsystem program, which suits the gui Main that
            // opens FormRun when it is not given two arguments.
            cp.CompilerOptions = "/optimize /platform:x86 /target:winexe";
            cp.OutputAssembly = exeFilename;

            cr = cscp.CompileAssemblyFromSource(
                cp,
                generator.GetCsAssembly(),
                generator.GetCsForm(),
                generator.GetCsFormDesigner(GetOutputExt(), GetOutputFilter()),
                this.GenerateMainCode("C#", true)
            );

            return cr.Errors.Count == 0;
        }

        /// <summary>
        /// Asks for the exe path, copies the SDK assembly beside it and then compiles. Cancelling
        /// the dialog does nothing; any exception, including a failed copy, ends in an error box
        /// instead of leaving the click handler.
        /// </summary>
        private void BuildExe()
        {
            // Only on the first build; later builds reopen the dialog with the last chosen name
            // and folder.
            if(saveExeFileDialog.FileName.Length == 0)
            {
                string  projectPath =
                        System.Environment.GetFolderPath(System.Environment.SpecialFolder.Desktop);
                saveExeFileDialog.InitialDirectory = projectPath;
                saveExeFileDialog.FileName = "TestPDF2Word.exe";
            }

            bool?    result = saveExeFileDialog.ShowDialog();

            if(result == true)
            {
                try
                {
                    // The SDK assembly is placed next to the target executable before compiling,
                    // so the new program can load it. An existing copy is overwritten; a failed
                    // copy is reported like a failed build.
                    File.Copy(
                        Path.Combine(Path.GetDirectoryName(Assembly.GetEntryAssembly().Location), "BCL.easyConverter.Word.dll"),
                        Path.Combine(Path.GetDirectoryName(saveExeFileDialog.FileName), "BCL.easyConverter.Word.dll"),
                        true);

                    // The main code is regenerated from the form here, so the exe reflects the
                    // settings at the moment of the click.
                    if(this.DoBuildExe(saveExeFileDialog.FileName))
                        MessageBox.Show("Your executable has been successfully created.", "Build Exe Done", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    else
                        MessageBox.Show("Your executable could not be created!", "Build Exe Failed", MessageBoxButton.OK, MessageBoxImage.Error);
                }
                catch(Exception ex)
                {
                    MessageBox.Show(ex.Message, "Build Exe Failed", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
        }

        private void ErrorFileExists(string filename)
        {
            // Shown for the first conflicting file only; DoSaveProject returns right after it, so
            // each save attempt gives at most one such message.
            MessageBox.Show(string.Format("Could not save project.\n'{0}' already exists.\n\nIn order to prevent accidental code overwrite, please try again and select an empty folder.", Path.GetFileName(filename)), "Overwrite Warning", MessageBoxButton.OK, MessageBoxImage.Error);
        }

        /// <summary>
        /// Asks for a folder through WindowSaveProject, creates it when missing and saves in the
        /// language shown by comboBoxLangauge.Text. The folder is opened only when the save
        /// returned true and OpenAfterSave was set; errors from creating or writing end in a
        /// message box.
        /// </summary>
        public void SaveProject()
        {
            WindowSaveProject  win = new WindowSaveProject();

            win.Owner = this;
            bool? result = win.ShowDialog();
            if(result == true)
            {
                try
                {
                    if(!Directory.Exists(win.SelectedPath))
                        Directory.CreateDirectory(win.SelectedPath);
                    if(DoSaveProject(comboBoxLangauge.Text, win.SelectedPath) && win.OpenAfterSave)
                    {
                        // Starting a process with a folder path opens it in the shell's file
                        // browser.
                        Process.Start(win.SelectedPath);
                    }
                }
                catch(Exception ex)
                {
                    MessageBox.Show(ex.Message, "Error Saving Project", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
        }

        private void buttonRun_Click(object sender, RoutedEventArgs e)
        {
            // Validation with messages comes first, so GetPDF2WordSettings works on checked text;
            // exceptions while building the settings, such as an invalid combo index, are shown
            // instead of opening the dialog.
            if(!ValidateProgram(true))
                return;

            windowRun.Owner = this;
            windowRun.SetOutputFileType(GetOutputExt(), GetOutputFilter());
            try
            {
                windowRun.SetPDF2WordSettings(GetPDF2WordSettings());
                windowRun.ShowDialog();
            }
            catch(Exception ex)
            {
                MessageBox.Show(ex.Message, "Error With Your Settings", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void buttonBuild_Click(object sender, RoutedEventArgs e)
        {
            // Validated before the save dialog opens, so a bad box stops the build before any file
            // is copied.
            if(!ValidateProgram(true))
                return;

            BuildExe();
        }

        private void comboBoxLangauge_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // Reads the new choice from the selected item's Content instead of Text, because Text
            // can still hold the previous language while SelectionChanged runs. RefreshCode does
            // nothing unless the code view is open.
            string  langauge = (string)((System.Windows.Controls.ComboBoxItem)this.comboBoxLangauge.Items[this.comboBoxLangauge.SelectedIndex]).Content;

            RefreshCode(langauge);
        }

        private void buttonSaveProject_Click(object sender, RoutedEventArgs e)
        {
            if(!ValidateProgram(true))
                return;

            this.SaveProject();
        }

        /// <summary>
        /// Opens the code view. Code is generated before the frame is shown, so a generation error
        /// leaves the view closed. The window height becomes the toolbar plus the tab control plus
        /// 270 pixels for the code frame, and the timer then keeps the code current.
        /// </summary>
        private void buttonViewCode_Click(object sender, RoutedEventArgs e)
        {
            if(!ValidateProgram(true))
                return;

            try
            {
                if(!DoRefreshCode(this.comboBoxLangauge.Text))
                    return;
            }
            catch(Exception ex)
            {
                MessageBox.Show(ex.Message, "Error Generating Code", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            this.frameCodeView.Navigate(this.pageCodeView);
            this.frameCodeView.Visibility = Visibility.Visible;
            this.Height = toolBar.ActualHeight + tabControl1.ActualHeight + 270;

            timer1.Start();
        }

        /// <summary>
        /// Background refresh for the timer and the language combo: does nothing when the view is
        /// hidden or any box is invalid, and swallows generation errors, since no user action is
        /// waiting for a message.
        /// </summary>
        void RefreshCode(string langauge)
        {
            if(frameCodeView.Visibility!=Visibility.Visible)
                return;

            if(!ValidateProgram(false))
                return;

            try
            {
                if(!DoRefreshCode(langauge))
                    return;
            }
            catch
            {
            }
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            RefreshCode(comboBoxLangauge.Text);
        }

        private void textBoxWordTimeout_TextChanged(object sender, EventArgs e)
        {
            // Highlight mode rechecks all four boxes, not only this one, so each edit repaints
            // every box.
            ValidateControls(ValidationMode.Highlight);
        }

        private void textBoxJPEGQuality_TextChanged(object sender, EventArgs e)
        {
            // Copies the text into the other JPEG box so both stay equal; the null check covers
            // TextChanged raised while the window is being built, before the other box exists.
            ValidateControls(ValidationMode.Highlight);

            if(textBoxDrakeJPEGQuality!=null)
                textBoxDrakeJPEGQuality.Text = textBoxJPEGQuality.Text;
        }

        private void textBoxDrakeJPEGQuality_TextChanged(object sender, EventArgs e)
        {
            // Mirror of textBoxJPEGQuality_TextChanged, with the same null guard for the window's
            // construction.
            ValidateControls(ValidationMode.Highlight);

            if(textBoxJPEGQuality!=null)
                textBoxJPEGQuality.Text = textBoxDrakeJPEGQuality.Text;
        }

        private void comboBoxConversionMethod_SelectedIndexChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // Index 0 (CNV_METHOD_DEFAULT) shows the default settings tab and hands checkBoxMSWord
            // back to the user with the remembered choice; any other index shows the other tab and
            // forces the box checked and disabled, in line with GetOutputDocumentFormatEnum, which
            // picks the _VIA_OFFICE formats for those methods.
            if(comboBoxConversionMethod.SelectedIndex==0)
            {
                tabItemDefaultSettings.Visibility = Visibility.Visible;
                tabItemDrakeSettings.Visibility = Visibility.Collapsed;

                // userChanging is cleared so this programmatic change is not recorded in
                // useWordAutomation; the finally restores it even if a handler throws.
                userChanging = false;
                try
                {
                    checkBoxMSWord.IsChecked = useWordAutomation;
                    checkBoxMSWord.IsEnabled = true;
                }
                finally
                {
                    userChanging = true;
                }
            }
            else
            {
                tabItemDefaultSettings.Visibility = Visibility.Collapsed;
                tabItemDrakeSettings.Visibility = Visibility.Visible;

                userChanging = false;
                try
                {
                    checkBoxMSWord.IsChecked = true;
                    checkBoxMSWord.IsEnabled = false;
                }
                finally
                {
                    userChanging = true;
                }
            }
        }

        private void checkBoxMSWord_Checked(object sender, RoutedEventArgs e)
        {
            // Records the box state as the user's preference only when the user made the change;
            // the conversion method handler suppresses this while it sets the box itself.
            if(userChanging)
                useWordAutomation = (checkBoxMSWord.IsChecked == true);
        }
    }
}
