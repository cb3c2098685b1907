/*
 * Checks the explorer's code generators by feeding each one the same call sequence and comparing
 * the text it builds. With gui false, Sample wraps the calls in object creation, a try, a catch
 * and a finally that disposes the object. With gui true, it emits only the property sets and the
 * conversion call. The second test places the C# gui sample inside a full program, adds
 * ProjectGenerator's assembly, form and designer sources, and compiles them all. Before that, it
 * sets the registry value from which the install directory is found, so the referenced assembly is
 * looked up in the test output directory.
 */
using System;
using System.CodeDom.Compiler;
using System.IO;
using Microsoft.CSharp;
using Microsoft.Win32;
using PDF2WordExplorer;
using Xunit;

namespace BackEnd.Tests
{
    /// <summary>
    /// 018's code generators and ProjectGenerator, fed the calls GenerateMainCode and DoBuildExe
    /// make, with the SDK stand-in where the registry says the SDK is.
    /// </summary>
    public class ExplorerTests
    {
        /// <summary>GenerateMainCode's calls for a non-default method and an unticked Sandboxed box.</summary>
        private static string Sample(PDF2WordExplorer.ICodeGenerator generator, bool gui)
        {
            // The gui program receives an existing object as a parameter of RunProgram, so only
            // the console sample declares, constructs and disposes it.
            if (!gui)
            {
                generator.DeclareAndConstruct("PDF2Word", "pdf2word");
                generator.End();
                generator.Try();
            }
            generator.SetProperty("pdf2word", "ConversionMethod");
            generator.ArgEnum("optConversionMethod", "CNV_METHOD_TEXT_FLOW");
            generator.End();
            generator.SetProperty("pdf2word", "Sandboxed");
            generator.ArgBool(false);
            generator.End();
            generator.Call("pdf2word", "ConvertToWord");
            generator.ArgVariable("inputFileName");
            generator.ArgVariable("outputFileName");
            generator.ArgString("");
            generator.ArgInt(0);
            generator.ArgInt(-1);
            generator.End();
            if (!gui)
            {
                generator.Catch("PDF2WordException", "ex");
                generator.WriteExceptionToConsole("ex");
                generator.Finally();
                // The finally block disposes the object whether the conversion returns or throws.
                generator.CallDispose("pdf2word");
                generator.End();
                generator.EndTry();
            }
            return generator.ToString();
        }

        [Fact]
        public void EachLanguageWritesTheSettingsConstructs()
        {
            string cs = Sample(new CsharpGenerator(), false);
            Assert.Contains("PDF2Word pdf2word = new PDF2Word();", cs);
            // C# block bodies are indented three spaces and lines end in CRLF, so these assertions
            // match the whitespace exactly.
            Assert.Contains("   pdf2word.ConversionMethod = optConversionMethod.CNV_METHOD_TEXT_FLOW;\r\n", cs);
            Assert.Contains("catch(PDF2WordException ex)\r\n{\r\n   System.Console.WriteLine(ex.Message);", cs);

            string vb = Sample(new VBNetGenerator(), false);
            Assert.Contains("Dim pdf2word As New PDF2Word()", vb);
            Assert.Contains("   pdf2word.Sandboxed = False\r\n", vb);
            Assert.Contains("Catch ex As PDF2WordException", vb);
            Assert.EndsWith("End Try\r\n", vb);

            string java = Sample(new JavaGenerator(), false);
            Assert.Contains("pdf2word.setConversionMethod(optConversionMethod.CNV_METHOD_TEXT_FLOW);", java);
            Assert.Contains("pdf2word.convertToWord(inputFileName, outputFileName, \"\", 0, -1);", java);

            string php = Sample(new PHPGenerator(), false);
            Assert.Contains("$pdf2word->ConversionMethod = optConversionMethod::CNV_METHOD_TEXT_FLOW;", php);
            Assert.Contains("$pdf2word->ConvertToWord($inputFileName, $outputFileName, \"\", 0, -1);", php);

            string python = Sample(new PythonGenerator(), false);
            Assert.Contains("pdf2word = PDF2Word.PDF2Word()\r\ntry:\r\n   pdf2word.ConversionMethod = PDF2Word.optConversionMethod.CNV_METHOD_TEXT_FLOW\r\n", python);
            Assert.Contains("except PDF2Word.PDF2WordException as ex:\r\n   print(ex)\r\nfinally:\r\n   pdf2word.Dispose()\r\n", python);
        }

        [Fact]
        public void TheCsharpGuiSampleCompilesCleanAgainstTheSdk()
        {
            // Points the install-directory lookup at the test output directory. The same value
            // then feeds both the compiler reference below and the HintPath assertion.
            Registry.SetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\BCL Technologies\easyConverter SDK 5", "RtfPath64", AppDomain.CurrentDomain.BaseDirectory);
            ProjectGenerator project = new ProjectGenerator();
            CsharpGenerator generator = new CsharpGenerator();
            // Three Tab calls indent the generated statements to the depth of RunProgram's body,
            // inside the namespace, class and method braces.
            generator.Tab();
            generator.Tab();
            generator.Tab();
            string program = "using System;\r\nusing BCL.easyConverter.Word;\r\n\r\nnamespace TestPDF2Word\r\n{\r\n   class Program\r\n   {\r\n" +
                "      public static void RunProgram(PDF2Word pdf2word, string inputFileName, string outputFileName)\r\n      {\r\n" + Sample(generator, true) +
                "      }\r\n\r\n      [STAThread]\r\n      static void Main()\r\n      {\r\n         System.Windows.Forms.Application.Run(new FormRun());\r\n      }\r\n   }\r\n}\r\n";

            CompilerParameters parameters = new CompilerParameters();
            parameters.ReferencedAssemblies.Add(ProjectGenerator.GetInstallDirRtf() + "/BCL.easyConverter.Word.dll");
            parameters.ReferencedAssemblies.Add("System.dll");
            parameters.ReferencedAssemblies.Add("System.Drawing.dll");
            parameters.ReferencedAssemblies.Add("System.Windows.Forms.dll");
            parameters.GenerateExecutable = true;
            // With GenerateExecutable set, /target:winexe builds a Windows application whose Main
            // starts FormRun from the generated form sources.
            parameters.CompilerOptions = "/optimize /platform:x86 /target:winexe";
            // A unique name per run keeps repeated runs from colliding. The file is deleted once
            // its existence has been checked.
            parameters.OutputAssembly = Path.Combine(Path.GetTempPath(), "TestPDF2Word-" + Guid.NewGuid().ToString("N") + ".exe");
            CompilerResults results = new CSharpCodeProvider().CompileAssemblyFromSource(parameters,
                project.GetCsAssembly(), project.GetCsForm(), project.GetCsFormDesigner(".docx", "Word documents (*.docx)|*.docx"), program);
            // CompilerResults.Errors also holds warnings, so this requires the sources to compile
            // with neither errors nor warnings.
            Assert.Empty(results.Errors);
            Assert.True(File.Exists(parameters.OutputAssembly));
            File.Delete(parameters.OutputAssembly);
            // The project file must reference the assembly in the same registry-derived directory,
            // joined with a backslash.
            Assert.Contains("<HintPath>" + ProjectGenerator.GetInstallDirRtf() + "\\BCL.easyConverter.Word.dll</HintPath>", project.GetCsProj());
        }
    }
}
