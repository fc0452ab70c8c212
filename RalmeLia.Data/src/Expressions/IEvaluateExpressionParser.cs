/*
 * Unlike ICompileExpressionParser, Parse here returns an object result directly instead of a
 * script.
 */
namespace RalmeLia.Expressions
{
    public interface IEvaluateExpressionParser
    {
        object Parse(EvaluateParserOptions context);
    }
}
