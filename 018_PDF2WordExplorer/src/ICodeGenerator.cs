/*
 * Declares an interface for a generator that is driven by a sequence of parameterless or
 * name-taking calls covering try/catch blocks, conditionals, declarations, calls, property setting
 * and typed arguments. Every member returns void, so any result has to build up inside the
 * implementing object across successive calls.
 */
namespace PDF2WordExplorer
{
    public interface ICodeGenerator
    {

        void Tab();

        /// <summary>
        /// Block boundaries come from separate calls paired with EndTry, not from nesting inside
        /// arguments.
        /// </summary>
        void Try();
        void CatchAll();
        void Catch(string type, string name);
        void Finally();
        void Rethrow(string name);
        void EndTry();

        void WriteExceptionToConsole(string name);
        void WriteExceptionToConsoleOrGui(string name);

        void Return();

        void If();
        void BoolVariable(string name);
        void Then();
        void Else();
        void EndIf();

        void Declare(string className, string obj);
        void Assign(string obj);
        void DeclareAndAssign(string className, string obj);
        void DeclareAndConstruct(string className, string obj);

        void Call(string obj, string name);

        void SetProperty(string obj, string name);

        void SetMemberProperty(string obj, string member, string name);
        void SetIndexedProperty(string obj, string name);

        void MemberProperty(string obj, string name);

        void CallDispose(string obj);

        void End();

        void ArgString(string s);

        /// <summary>
        /// Each Arg member takes one value of a fixed type; ArgDimension pairs a double with an int
        /// unit.
        /// </summary>
        void ArgBool(bool b);
        void ArgInt(int i);
        void ArgDouble(double d);
        void ArgDimension(double d, int unit);

        void ArgColor(uint u);
        void ArgEnum(string type, string value);
        void ArgEnumToInt(string type, string value);

        void ArgVariable(string name);

    }
}
