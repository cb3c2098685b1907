/*
 * Produces the files of a sample conversion project as strings: the C# and VB.NET variants of a
 * form and its designer part, assembly info, project and solution files, a resx skeleton, and Java
 * build and run batch files. Each Get method returns one whole file with CR LF line endings and
 * writes nothing to disk. The project files and Java scripts embed the SDK folder, which
 * GetInstallDirRtf reads from the registry on each call. The project and solution files share
 * ProjectGuid so the solution's entries point at the project. The VB.NET project is derived from
 * the C# one by text replacement, so the two stay in step.
 */
using System;
using System.Text;
using Microsoft.Win32;

namespace PDF2WordExplorer
{
    /// <summary>
    /// Writes the files of a sample project around GenerateMainCode's output: the GUI variant's
    /// FormRun (input and output file, a Convert button calling Program.RunProgram) with its
    /// designer file, assembly info, project and solution files, the resx, and the Java scripts.
    /// </summary>
    public class ProjectGenerator
    {
        /// <summary>
        /// Written into the project file and into the solution's project line and each of its
        /// configuration entries. These must match for the solution to map its configurations to
        /// the project.
        /// </summary>
        private const string ProjectGuid = "{6A3F6E2B-5B1D-4C2A-9E39-1D0C2B7B8A11}";

        /// <summary>
        /// The SDK's folder: the registry's RtfPath64, else RtfPath, else the default install
        /// folder; without a trailing backslash.
        /// </summary>
        public static string GetInstallDirRtf()
        {
            // The 64-bit entry is tried first. Registry.GetValue returns the given empty default
            // when the value is missing and null when the key is missing; IsNullOrEmpty catches
            // both cases.
            string path = (string)Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\BCL Technologies\easyConverter SDK 5", "RtfPath64", string.Empty);
            if (string.IsNullOrEmpty(path))
                path = (string)Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\BCL Technologies\easyConverter SDK 5", "RtfPath", string.Empty);
            if (string.IsNullOrEmpty(path))
                path = @"c:\Program Files\BCL Technologies\easyConverter SDK 5\Rtf\";
            // Trimming lets callers append a backslash and a file name in the same way, e.g. the
            // default folder loses its final backslash before GetCsProj adds the DLL name.
            return path.TrimEnd('\\', '/');
        }

        /// <summary>
        /// Writes text as a C-style string literal through the same writer the code generators use;
        /// the C# designer's save-dialog values go through it.
        /// </summary>
        private static string Literal(string s)
        {
            StringBuilder sb = new StringBuilder();
            new CStyleGenerator(sb).StringLiteral(s);
            return sb.ToString();
        }

        public string GetCsAssembly()
        {
            // The title and description are fixed, so they do not depend on the chosen output
            // format.
            return "using System.Reflection;\r\n\r\n[assembly: AssemblyTitle(\"TestPDF2Word\")]\r\n[assembly: AssemblyDescription(\"PDF to Word sample\")]\r\n[assembly: AssemblyVersion(\"1.0.0.0\")]\r\n";
        }

        public string GetCsForm()
        {
            // The form expects a Program class with a static RunProgram that takes the converter
            // and the two path texts. The finally block disposes the converter whether the
            // conversion succeeds or throws. Only PDF2WordException is caught, so any other
            // exception leaves the handler.
            return "using System;\r\nusing System.Windows.Forms;\r\nusing BCL.easyConverter.Word;\r\n\r\nnamespace TestPDF2Word\r\n{\r\n" +
                "   public partial class FormRun : Form\r\n   {\r\n      public FormRun()\r\n      {\r\n         InitializeComponent();\r\n      }\r\n\r\n" +
                "      private void buttonInput_Click(object sender, EventArgs e)\r\n      {\r\n         if(openFileDialog.ShowDialog() == DialogResult.OK)\r\n            textBoxInput.Text = openFileDialog.FileName;\r\n      }\r\n\r\n" +
                "      private void buttonOutput_Click(object sender, EventArgs e)\r\n      {\r\n         if(saveFileDialog.ShowDialog() == DialogResult.OK)\r\n            textBoxOutput.Text = saveFileDialog.FileName;\r\n      }\r\n\r\n" +
                "      private void buttonConvert_Click(object sender, EventArgs e)\r\n      {\r\n         PDF2Word pdf2word = new PDF2Word();\r\n         try\r\n         {\r\n" +
                "            Program.RunProgram(pdf2word, textBoxInput.Text, textBoxOutput.Text);\r\n            MessageBox.Show(\"The document has been converted.\");\r\n         }\r\n" +
                "         catch(PDF2WordException ex)\r\n         {\r\n            MessageBox.Show(ex.Message);\r\n         }\r\n         finally\r\n         {\r\n            pdf2word.Dispose();\r\n         }\r\n      }\r\n   }\r\n}\r\n";
        }

        /// <summary>
        /// ext and filter become the save dialog's DefaultExt and Filter as C# literals built by
        /// Literal, while the open dialog is fixed to PDF files. ClientSize 405 by 105 leaves 12
        /// pixels to the right of the buttons, which end at 318 + 75 = 393. AddRange adds only the
        /// five controls, because the dialogs are not placed on the form.
        /// </summary>
        public string GetCsFormDesigner(string ext, string filter)
        {
            return "namespace TestPDF2Word\r\n{\r\n   partial class FormRun\r\n   {\r\n" +
                "      private System.Windows.Forms.TextBox textBoxInput;\r\n      private System.Windows.Forms.TextBox textBoxOutput;\r\n" +
                "      private System.Windows.Forms.Button buttonInput;\r\n      private System.Windows.Forms.Button buttonOutput;\r\n      private System.Windows.Forms.Button buttonConvert;\r\n" +
                "      private System.Windows.Forms.OpenFileDialog openFileDialog;\r\n      private System.Windows.Forms.SaveFileDialog saveFileDialog;\r\n\r\n" +
                "      private void InitializeComponent()\r\n      {\r\n" +
                "         this.textBoxInput = new System.Windows.Forms.TextBox();\r\n         this.textBoxOutput = new System.Windows.Forms.TextBox();\r\n" +
                "         this.buttonInput = new System.Windows.Forms.Button();\r\n         this.buttonOutput = new System.Windows.Forms.Button();\r\n         this.buttonConvert = new System.Windows.Forms.Button();\r\n" +
                "         this.openFileDialog = new System.Windows.Forms.OpenFileDialog();\r\n         this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();\r\n" +
                "         this.textBoxInput.SetBounds(12, 12, 300, 20);\r\n         this.textBoxOutput.SetBounds(12, 40, 300, 20);\r\n" +
                "         this.buttonInput.SetBounds(318, 10, 75, 23);\r\n         this.buttonInput.Text = \"Input...\";\r\n         this.buttonInput.Click += new System.EventHandler(this.buttonInput_Click);\r\n" +
                "         this.buttonOutput.SetBounds(318, 38, 75, 23);\r\n         this.buttonOutput.Text = \"Output...\";\r\n         this.buttonOutput.Click += new System.EventHandler(this.buttonOutput_Click);\r\n" +
                "         this.buttonConvert.SetBounds(318, 70, 75, 23);\r\n         this.buttonConvert.Text = \"Convert\";\r\n         this.buttonConvert.Click += new System.EventHandler(this.buttonConvert_Click);\r\n" +
                "         this.openFileDialog.Filter = \"PDF files (*.pdf)|*.pdf\";\r\n" +
                "         this.saveFileDialog.DefaultExt = " + Literal(ext) + ";\r\n         this.saveFileDialog.Filter = " + Literal(filter) + ";\r\n" +
                "         this.ClientSize = new System.Drawing.Size(405, 105);\r\n" +
                "         this.Controls.AddRange(new System.Windows.Forms.Control[] { this.textBoxInput, this.textBoxOutput, this.buttonInput, this.buttonOutput, this.buttonConvert });\r\n" +
                "         this.Text = \"Test PDF2Word\";\r\n      }\r\n   }\r\n}\r\n";
        }

        public string GetCsProj()
        {
            // x86 is both the default platform and the PlatformTarget, matching the Debug|x86 and
            // Release|x86 entries that Solution writes. HintPath points the reference at the DLL
            // in the SDK folder read when this string is built. The Compile and EmbeddedResource
            // file names must match the names the files are saved under, and GetVbProj replaces
            // these exact strings.
            return "<?xml version=\"1.0\" encoding=\"utf-8\"?>\r\n<Project ToolsVersion=\"15.0\" DefaultTargets=\"Build\" xmlns=\"http://schemas.microsoft.com/developer/msbuild/2003\">\r\n" +
                "  <PropertyGroup>\r\n    <Configuration Condition=\" '$(Configuration)' == '' \">Debug</Configuration>\r\n    <Platform Condition=\" '$(Platform)' == '' \">x86</Platform>\r\n" +
                "    <ProjectGuid>" + ProjectGuid + "</ProjectGuid>\r\n    <OutputType>WinExe</OutputType>\r\n    <RootNamespace>TestPDF2Word</RootNamespace>\r\n    <AssemblyName>TestPDF2Word</AssemblyName>\r\n" +
                "    <TargetFrameworkVersion>v4.8</TargetFrameworkVersion>\r\n    <PlatformTarget>x86</PlatformTarget>\r\n    <OutputPath>bin\\$(Configuration)\\</OutputPath>\r\n  </PropertyGroup>\r\n" +
                "  <ItemGroup>\r\n    <Reference Include=\"BCL.easyConverter.Word\">\r\n      <HintPath>" + GetInstallDirRtf() + "\\BCL.easyConverter.Word.dll</HintPath>\r\n    </Reference>\r\n" +
                "    <Reference Include=\"System\" />\r\n    <Reference Include=\"System.Drawing\" />\r\n    <Reference Include=\"System.Windows.Forms\" />\r\n  </ItemGroup>\r\n" +
                "  <ItemGroup>\r\n    <Compile Include=\"AssemblyInfo.cs\" />\r\n    <Compile Include=\"FormRun.cs\">\r\n      <SubType>Form</SubType>\r\n    </Compile>\r\n" +
                "    <Compile Include=\"FormRun.Designer.cs\">\r\n      <DependentUpon>FormRun.cs</DependentUpon>\r\n    </Compile>\r\n    <Compile Include=\"Program.cs\" />\r\n" +
                "    <EmbeddedResource Include=\"FormRun.resx\">\r\n      <DependentUpon>FormRun.cs</DependentUpon>\r\n    </EmbeddedResource>\r\n  </ItemGroup>\r\n" +
                "  <Import Project=\"$(MSBuildToolsPath)\\Microsoft.CSharp.targets\" />\r\n</Project>\r\n";
        }

        public string GetCsSln()
        {
            // The first argument goes into the project line's type slot, and the file name must be
            // the one the project is saved under.
            return Solution("FAE04EC0-301F-11D3-BF4B-00C04F79EFBC", "TestPDF2Word.csproj");
        }

        public string GetVbAssembly()
        {
            return "Imports System.Reflection\r\n\r\n<Assembly: AssemblyTitle(\"TestPDF2Word\")>\r\n<Assembly: AssemblyDescription(\"PDF to Word sample\")>\r\n<Assembly: AssemblyVersion(\"1.0.0.0\")>\r\n";
        }

        public string GetVbForm()
        {
            // The Handles clauses wire the events, which relies on the controls declared
            // WithEvents in GetVbFormDesigner. RunProgram is called on TestPDF2Word, the name the
            // VB.NET project's StartupObject and main file use.
            return "Imports BCL.easyConverter.Word\r\n\r\nPublic Class FormRun\r\n" +
                "   Private Sub buttonInput_Click(sender As Object, e As EventArgs) Handles buttonInput.Click\r\n      If openFileDialog.ShowDialog() = DialogResult.OK Then\r\n         textBoxInput.Text = openFileDialog.FileName\r\n      End If\r\n   End Sub\r\n\r\n" +
                "   Private Sub buttonOutput_Click(sender As Object, e As EventArgs) Handles buttonOutput.Click\r\n      If saveFileDialog.ShowDialog() = DialogResult.OK Then\r\n         textBoxOutput.Text = saveFileDialog.FileName\r\n      End If\r\n   End Sub\r\n\r\n" +
                "   Private Sub buttonConvert_Click(sender As Object, e As EventArgs) Handles buttonConvert.Click\r\n      Dim pdf2word As New PDF2Word()\r\n      Try\r\n" +
                "         TestPDF2Word.RunProgram(pdf2word, textBoxInput.Text, textBoxOutput.Text)\r\n         MessageBox.Show(\"The document has been converted.\")\r\n" +
                "      Catch ex As PDF2WordException\r\n         MessageBox.Show(ex.Message)\r\n      Finally\r\n         pdf2word.Dispose()\r\n      End Try\r\n   End Sub\r\nEnd Class\r\n";
        }

        public string GetVbFormDesigner(string ext, string filter)
        {
            // Unlike the C# designer, ext and filter are quoted here by doubling each quote, e.g.
            // a filter holding "x" is written as ""x"". The dialogs have no WithEvents because no
            // handler listens to them, and Sub New lays out the controls directly.
            return "Partial Class FormRun\r\n   Inherits System.Windows.Forms.Form\r\n\r\n" +
                "   Friend WithEvents textBoxInput As New System.Windows.Forms.TextBox()\r\n   Friend WithEvents textBoxOutput As New System.Windows.Forms.TextBox()\r\n" +
                "   Friend WithEvents buttonInput As New System.Windows.Forms.Button()\r\n   Friend WithEvents buttonOutput As New System.Windows.Forms.Button()\r\n   Friend WithEvents buttonConvert As New System.Windows.Forms.Button()\r\n" +
                "   Friend openFileDialog As New System.Windows.Forms.OpenFileDialog()\r\n   Friend saveFileDialog As New System.Windows.Forms.SaveFileDialog()\r\n\r\n" +
                "   Public Sub New()\r\n      textBoxInput.SetBounds(12, 12, 300, 20)\r\n      textBoxOutput.SetBounds(12, 40, 300, 20)\r\n" +
                "      buttonInput.SetBounds(318, 10, 75, 23)\r\n      buttonInput.Text = \"Input...\"\r\n      buttonOutput.SetBounds(318, 38, 75, 23)\r\n      buttonOutput.Text = \"Output...\"\r\n" +
                "      buttonConvert.SetBounds(318, 70, 75, 23)\r\n      buttonConvert.Text = \"Convert\"\r\n      openFileDialog.Filter = \"PDF files (*.pdf)|*.pdf\"\r\n" +
                "      saveFileDialog.DefaultExt = \"" + ext.Replace("\"", "\"\"") + "\"\r\n      saveFileDialog.Filter = \"" + filter.Replace("\"", "\"\"") + "\"\r\n" +
                "      ClientSize = New System.Drawing.Size(405, 105)\r\n      Controls.AddRange(New System.Windows.Forms.Control() {textBoxInput, textBoxOutput, buttonInput, buttonOutput, buttonConvert})\r\n" +
                "      Text = \"Test PDF2Word\"\r\n   End Sub\r\nEnd Class\r\n";
        }

        public string GetVbProj()
        {
            // String.Replace changes every occurrence, so both DependentUpon entries follow their
            // Compile entry to FormRun.vb. StartupObject is inserted by replacing the closing
            // RootNamespace text with itself plus the new element. The resx name and the HintPath
            // stay as in the C# project.
            return GetCsProj().Replace("TestPDF2Word</RootNamespace>", "TestPDF2Word</RootNamespace>\r\n    <StartupObject>TestPDF2Word.TestPDF2Word</StartupObject>")
                .Replace("AssemblyInfo.cs", "AssemblyInfo.vb").Replace("FormRun.cs", "FormRun.vb").Replace("FormRun.Designer.cs", "FormRun.Designer.vb")
                .Replace("Program.cs", "TestPDF2Word.vb").Replace("Microsoft.CSharp.targets", "Microsoft.VisualBasic.targets");
        }

        public string GetVbSln()
        {
            // Same layout as the C# solution, with the VB.NET project's type GUID and file name.
            return Solution("F184B08F-C81C-45F6-A57F-5ABD9991F28F", "TestPDF2Word.vbproj");
        }

        private static string Solution(string typeGuid, string project)
        {
            // Writes one project line whose first GUID is typeGuid, followed by the project name,
            // the file and ProjectGuid. It then lists the Debug and Release x86 configurations,
            // mapping each to the project's through ActiveCfg and Build.0, so both configurations
            // build the project.
            return "\r\nMicrosoft Visual Studio Solution File, Format Version 12.00\r\n# Visual Studio Version 17\r\n" +
                "Project(\"{" + typeGuid + "}\") = \"TestPDF2Word\", \"" + project + "\", \"" + ProjectGuid + "\"\r\nEndProject\r\n" +
                "Global\r\n\tGlobalSection(SolutionConfigurationPlatforms) = preSolution\r\n\t\tDebug|x86 = Debug|x86\r\n\t\tRelease|x86 = Release|x86\r\n\tEndGlobalSection\r\n" +
                "\tGlobalSection(ProjectConfigurationPlatforms) = postSolution\r\n\t\t" + ProjectGuid + ".Debug|x86.ActiveCfg = Debug|x86\r\n\t\t" + ProjectGuid + ".Debug|x86.Build.0 = Debug|x86\r\n" +
                "\t\t" + ProjectGuid + ".Release|x86.ActiveCfg = Release|x86\r\n\t\t" + ProjectGuid + ".Release|x86.Build.0 = Release|x86\r\n\tEndGlobalSection\r\nEndGlobal\r\n";
        }

        public string GetVisualStudioResx()
        {
            // Holds only the headers naming the resx format version and the reader and writer
            // types, with no data entries; the projects embed it as FormRun.resx.
            return "<?xml version=\"1.0\" encoding=\"utf-8\"?>\r\n<root>\r\n" +
                "  <resheader name=\"resmimetype\">\r\n    <value>text/microsoft-resx</value>\r\n  </resheader>\r\n" +
                "  <resheader name=\"version\">\r\n    <value>2.0</value>\r\n  </resheader>\r\n" +
                "  <resheader name=\"reader\">\r\n    <value>System.Resources.ResXResourceReader, System.Windows.Forms, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089</value>\r\n  </resheader>\r\n" +
                "  <resheader name=\"writer\">\r\n    <value>System.Resources.ResXResourceWriter, System.Windows.Forms, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089</value>\r\n  </resheader>\r\n</root>\r\n";
        }

        public string GetJavaBuildBat()
        {
            // The classpath is the current folder plus the SDK's java subfolder, separated by ';'.
            // The leading @ keeps the command from being echoed.
            return "@javac -classpath \".;" + GetInstallDirRtf() + "\\java\" TestPDF2Word.java\r\n";
        }

        public string GetJavaRunBat()
        {
            // %1 and %2 pass the batch file's first two arguments on to TestPDF2Word.
            return "@java -classpath \".;" + GetInstallDirRtf() + "\\java\" TestPDF2Word %1 %2\r\n";
        }
    }
}
