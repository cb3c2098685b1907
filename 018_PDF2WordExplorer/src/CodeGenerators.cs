/*
 * Turns a sequence of calls that describe sample code into source text for C#, Java, PHP, VB.NET
 * or Python. CodeGenerator keeps the output buffer, the indent depth and one pending statement. A
 * head method such as Declare, Call or SetProperty records the statement, the Arg methods append
 * argument texts, and End writes the line with the subclass's Terminator. Block methods (Try,
 * Catch, Then, Else, EndIf, EndTry) and Return write their lines at once and move the indent, so
 * End must come before them or a pending statement lands after them. Subclasses change small text
 * hooks such as Variable, Member, MethodName and DeclareText rather than the statement logic.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace PDF2WordExplorer
{
    /// <summary>
    /// What the five sample-code generators share: lines indented three spaces per Tab, and a
    /// pending statement (a call, a property set or a declaration) whose arguments the Arg methods
    /// collect until End writes it.
    /// </summary>
    public abstract class CodeGenerator : ICodeGenerator
    {
        /// <summary>
        /// Everything written so far, each line ending in CR LF; ToString returns it.
        /// </summary>
        private readonly StringBuilder code = new StringBuilder();
        /// <summary>
        /// Argument texts of the pending statement, in the order the Arg methods were called. Begin
        /// clears them, so arguments added before a head method are lost.
        /// </summary>
        private readonly List<string> args = new List<string>();
        private int indent;
        /// <summary>
        /// Head of the pending statement, or null when none is pending. End writes it only when it
        /// is non-null, then resets it, so a second End writes nothing.
        /// </summary>
        private string statement;
        private bool isCall;
        /// <summary>The condition of the If being written.</summary>
        protected string Condition { get; private set; }

        /// <summary>
        /// Appended to each statement End writes and to Return: ';' for the brace generators, empty
        /// for VB.NET and Python.
        /// </summary>
        protected abstract string Terminator { get; }

        protected void Line(string text)
        {
            // Three spaces per level, e.g. depth 2 prefixes six spaces.
            code.Append(' ', indent * 3).Append(text).Append("\r\n");
        }

        protected void Open(string text)
        {
            Line(text);
            indent++;
        }

        /// <summary>
        /// Lowers the indent before writing, so a closing line such as '}' or 'End If' lines up
        /// with the line that opened the block. With no text only the indent changes, as VB.NET's
        /// Catch and Else and Python's block ends need.
        /// </summary>
        protected void Close(string text = null)
        {
            indent--;
            if (text != null)
            {
                Line(text);
            }
        }

        /// <summary>Starts a statement: a call takes its arguments in brackets, the others after it.</summary>
        protected void Begin(string text, bool call)
        {
            // Replaces any statement still pending without writing it.
            statement = text;
            isCall = call;
            args.Clear();
        }

        /// <summary>A literal written through the C-style literal writer.</summary>
        private protected static string CStyle(System.Action<CStyleGenerator> write)
        {
            // Runs the given writer against a fresh buffer, so each literal is built on its own
            // and returned as a string.
            StringBuilder sb = new StringBuilder();
            write(new CStyleGenerator(sb));
            return sb.ToString();
        }

        public override string ToString() => code.ToString();

        public void Tab() => indent++;

        public void End()
        {
            if (statement != null)
            {
                // A call puts the arguments in brackets, while other statements append them after
                // the head. In C#, Call("doc", "Open") with ArgVariable("path") and
                // ArgVariable("mode") gives doc.Open(path, mode);, and SetProperty("doc", "Name")
                // with ArgVariable("n") gives doc.Name = n;.
                Line(statement + (isCall ? "(" + string.Join(", ", args) + ")" : string.Join(", ", args)) + Terminator);
            }
            statement = null;
        }

        /// <summary>
        /// Empties the condition. BoolVariable then appends a variable to it, and Then writes the
        /// If line from the result.
        /// </summary>
        public void If() => Condition = "";
        public void BoolVariable(string name) => Condition += Variable(name);
        /// <summary>
        /// This base version makes the If line the block head itself, as VB.NET and Python need.
        /// BraceGenerator overrides it to open a brace on its own line.
        /// </summary>
        public virtual void Then() => Open(IfLine(Condition));

        public abstract void Try();
        public abstract void CatchAll();
        public abstract void Catch(string type, string name);
        public abstract void Finally();
        public abstract void Rethrow(string name);
        public abstract void EndTry();
        public abstract void WriteExceptionToConsole(string name);
        public virtual void WriteExceptionToConsoleOrGui(string name) => WriteExceptionToConsole(name);
        public void Return() => Line(ReturnText + Terminator);
        public abstract void Else();
        public abstract void EndIf();
        protected abstract string IfLine(string condition);
        protected virtual string ReturnText => "return";

        public void Declare(string className, string obj) => Begin(DeclareText(className, obj), false);
        /// <summary>
        /// The head ends in ' = ', so the single argument added next becomes the right-hand side.
        /// </summary>
        public void Assign(string obj) => Begin(Variable(obj) + " = ", false);
        public void DeclareAndAssign(string className, string obj) => Begin(DeclareText(className, obj) + " = ", false);
        public void DeclareAndConstruct(string className, string obj) => Begin(ConstructText(className, obj), false);
        public void Call(string obj, string name) => Begin(Member(obj, MethodName(name)), true);
        public virtual void SetProperty(string obj, string name) => Begin(Member(obj, name) + " = ", false);
        /// <summary>
        /// The member is joined to the object first, e.g. in C# doc, Page and Width give
        /// doc.Page.Width = .
        /// </summary>
        public void SetMemberProperty(string obj, string member, string name) => SetProperty(Member(obj, member), name);
        /// <summary>
        /// The head ends at the open index bracket ('[', or '(' in VB.NET); End appends only the
        /// arguments and the Terminator after it.
        /// </summary>
        public void SetIndexedProperty(string obj, string name) => Begin(Member(obj, name) + IndexOpen, false);
        /// <summary>
        /// Adds obj.name as an argument of the pending statement, not as a statement of its own.
        /// </summary>
        public void MemberProperty(string obj, string name) => args.Add(Member(obj, name));
        public void CallDispose(string obj) => Begin(Member(obj, MethodName("Dispose")), true);

        protected abstract string DeclareText(string className, string obj);
        protected abstract string ConstructText(string className, string obj);
        protected virtual string Variable(string name) => name;
        protected virtual string Member(string obj, string name) => Variable(obj) + "." + name;
        protected virtual string MethodName(string name) => name;
        protected virtual string IndexOpen => "[";

        public virtual void ArgString(string s) => args.Add(CStyle(w => w.StringLiteral(s)));
        public virtual void ArgBool(bool b) => args.Add(CStyle(w => w.BoolLiteral(b)));
        public void ArgInt(int i) => args.Add(CStyle(w => w.IntLiteral(i)));
        /// <summary>
        /// The invariant culture keeps the decimal separator a dot on any machine locale, e.g. 2.5
        /// never becomes 2,5.
        /// </summary>
        public void ArgDouble(double d) => args.Add(d.ToString(CultureInfo.InvariantCulture));
        /// <summary>A length given with its unit, written as the number the unit gives.</summary>
        public void ArgDimension(double d, int unit) => ArgDouble(d);
        public virtual void ArgColor(uint u) => args.Add(CStyle(w => w.UnsignedLiteralHex(u)));
        public virtual void ArgEnum(string type, string value) => args.Add(CStyle(w => w.EnumLiteral(type, value)));
        /// <summary>
        /// A C-style cast in front of the enum literal; the PHP, VB.NET and Python generators
        /// override this.
        /// </summary>
        public virtual void ArgEnumToInt(string type, string value) => args.Add("(int)" + CStyle(w => w.EnumLiteral(type, value)));
        public void ArgVariable(string name) => args.Add(Variable(name));

        /// <summary>An argument written as it is.</summary>
        protected void ArgText(string text) => args.Add(text);
    }

    /// <summary>Braces and semicolons: C#, Java and PHP.</summary>
    public abstract class BraceGenerator : CodeGenerator
    {
        protected override string Terminator => ";";
        protected override string DeclareText(string className, string obj) => className + " " + obj;
        /// <summary>
        /// e.g. Document and doc give Document doc = new Document(), and End then adds the ';'.
        /// </summary>
        protected override string ConstructText(string className, string obj) => className + " " + obj + " = new " + className + "()";
        public override void Try() { Line("try"); Open("{"); }
        public override void CatchAll() { Close("}"); Line("catch"); Open("{"); }
        /// <summary>
        /// Catch, CatchAll, Finally and Else each close the previous block's brace first, so they
        /// must follow a Try or Then that opened one.
        /// </summary>
        public override void Catch(string type, string name) { Close("}"); Line("catch(" + type + " " + Variable(name) + ")"); Open("{"); }
        public override void Finally() { Close("}"); Line("finally"); Open("{"); }
        public override void EndTry() => Close("}");
        public override void Else() { Close("}"); Line("else"); Open("{"); }
        public override void EndIf() => Close("}");
        protected override string IfLine(string condition) => "if(" + condition + ")";
        /// <summary>
        /// Puts the brace on its own line under the if, then indents the body.
        /// </summary>
        public override void Then() { Line(IfLine(Condition)); Open("{"); }
        public override void Rethrow(string name) => Line("throw " + Variable(name) + Terminator);
    }

    public class CsharpGenerator : BraceGenerator
    {
        public override void WriteExceptionToConsole(string name) => Line("System.Console.WriteLine(" + name + ".Message);");
        public override void WriteExceptionToConsoleOrGui(string name) => Line("System.Windows.Forms.MessageBox.Show(" + name + ".Message);");
        /// <summary>
        /// A bare throw rethrows the caught exception with its stack trace intact, so the name is
        /// not used.
        /// </summary>
        public override void Rethrow(string name) => Line("throw;");
    }

    /// <summary>Java: the SDK's properties are set through setters, its methods start in lower case.</summary>
    public class JavaGenerator : BraceGenerator
    {
        /// <summary>
        /// Lowers only the first character, e.g. Dispose becomes dispose. An empty name throws,
        /// because name[0] does not exist.
        /// </summary>
        protected override string MethodName(string name) => char.ToLowerInvariant(name[0]) + name.Substring(1);
        /// <summary>
        /// Becomes a call, so the value goes in brackets: doc and Width with ArgVariable("w") give
        /// doc.setWidth(w);. The setter name does not pass through MethodName, so its case is kept.
        /// </summary>
        public override void SetProperty(string obj, string name) => Begin(Member(obj, "set" + name), true);
        public override void WriteExceptionToConsole(string name) => Line("System.out.println(" + name + ".getMessage());");
    }

    /// <summary>PHP: $variables, -> members, :: constants.</summary>
    public class PHPGenerator : BraceGenerator
    {
        /// <summary>
        /// PHP has no typed declaration, so Declare writes only the variable, e.g. $doc;.
        /// </summary>
        protected override string DeclareText(string className, string obj) => Variable(obj);
        protected override string ConstructText(string className, string obj) => Variable(obj) + " = new " + className + "()";
        protected override string Variable(string name) => "$" + name;
        /// <summary>
        /// Variable adds '$' only to the object, e.g. doc and Name give $doc-&gt;Name.
        /// </summary>
        protected override string Member(string obj, string name) => Variable(obj) + "->" + name;
        public override void ArgEnum(string type, string value) => ArgText(type + "::" + value);
        public override void ArgEnumToInt(string type, string value) => ArgEnum(type, value);
        /// <summary>
        /// Written through Line, so it takes no pending arguments. The "\n" ends the printed
        /// message with a newline.
        /// </summary>
        public override void WriteExceptionToConsole(string name) => Line("echo " + Variable(name) + "->getMessage() . \"\\n\";");
    }

    /// <summary>VB.NET: keywords close the blocks, no terminator.</summary>
    public class VBNetGenerator : CodeGenerator
    {
        protected override string Terminator => "";
        public override void Try() => Open("Try");
        /// <summary>
        /// Close with no text only dedents. VB.NET's Catch, Finally and Else lines sit at the Try's
        /// level with no closing keyword before them.
        /// </summary>
        public override void CatchAll() { Close(); Open("Catch"); }
        public override void Catch(string type, string name) { Close(); Open("Catch " + name + " As " + type); }
        public override void Finally() { Close(); Open("Finally"); }
        public override void Rethrow(string name) => Line("Throw");
        public override void EndTry() => Close("End Try");
        public override void Else() { Close(); Open("Else"); }
        public override void EndIf() => Close("End If");
        protected override string IfLine(string condition) => "If " + condition + " Then";
        protected override string ReturnText => "Return";
        protected override string DeclareText(string className, string obj) => "Dim " + obj + " As " + className;
        protected override string ConstructText(string className, string obj) => "Dim " + obj + " As New " + className + "()";
        protected override string IndexOpen => "(";
        /// <summary>
        /// Doubles each quote, VB.NET's escape, e.g. say "hi" becomes "say ""hi""".
        /// </summary>
        public override void ArgString(string s) => ArgText("\"" + s.Replace("\"", "\"\"") + "\"");
        public override void ArgBool(bool b) => ArgText(b ? "True" : "False");
        /// <summary>
        /// Uppercase hex with no padding, e.g. 255 gives &amp;HFF.
        /// </summary>
        public override void ArgColor(uint u) => ArgText("&H" + u.ToString("X"));
        public override void ArgEnumToInt(string type, string value) => ArgText("CInt(" + type + "." + value + ")");
        public override void WriteExceptionToConsole(string name) => Line("System.Console.WriteLine(" + name + ".Message)");
    }

    /// <summary>Python: blocks by indentation, the SDK's names through its module.</summary>
    public class PythonGenerator : CodeGenerator
    {
        protected override string Terminator => "";
        public override void Try() => Open("try:");
        public override void CatchAll() { Close(); Open("except:"); }
        /// <summary>
        /// The exception type is qualified with the PDF2Word module, like the class names in
        /// ConstructText and ArgEnum.
        /// </summary>
        public override void Catch(string type, string name) { Close(); Open("except PDF2Word." + type + " as " + name + ":"); }
        public override void Finally() { Close(); Open("finally:"); }
        public override void Rethrow(string name) => Line("raise");
        /// <summary>
        /// Python has no closing line: dedenting alone ends the block.
        /// </summary>
        public override void EndTry() => Close();
        public override void Else() { Close(); Open("else:"); }
        public override void EndIf() => Close();
        protected override string IfLine(string condition) => "if " + condition + ":";
        protected override string DeclareText(string className, string obj) => obj;
        /// <summary>
        /// Python needs no declaration keyword or type, so the construction is a plain assignment
        /// from the module-qualified class.
        /// </summary>
        protected override string ConstructText(string className, string obj) => obj + " = PDF2Word." + className + "()";
        public override void ArgBool(bool b) => ArgText(b ? "True" : "False");
        public override void ArgEnum(string type, string value) => ArgText("PDF2Word." + type + "." + value);
        public override void ArgEnumToInt(string type, string value) => ArgText("int(PDF2Word." + type + "." + value + ")");
        /// <summary>
        /// Prints the exception object itself instead of a message property.
        /// </summary>
        public override void WriteExceptionToConsole(string name) => Line("print(" + name + ")");
    }
}
