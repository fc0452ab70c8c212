/*
 * Walks an ANTLR parse tree, given parser options, and produces a result of type T.
 */
namespace RalmeLia.Expressions
{
    using Antlr4.Runtime.Tree;

#pragma warning disable CS1591
    public interface IExpressionVisitor<T>
    {
        T Visit(IParseTree tree, ParserOptions<T> options);
    }
#pragma warning restore CS1591
}
