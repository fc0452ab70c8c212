/*
 * Parses compile options into an ICompileScript, which can then be compiled into a delegate.
 */
namespace RalmeLia.Expressions
{
    public interface ICompileExpressionParser
    {
        ICompileScript Parse(CompileParserOptions context);
    }
}
