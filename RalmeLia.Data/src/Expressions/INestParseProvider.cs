/*
 * Handles nested parsing for the listed source kinds. CreateOptions derives Expression parser
 * options from the outer T options. Invoke takes those options, the nested Expression and the
 * outer options, and returns a T.
 */
namespace RalmeLia.Expressions
{
    using System.Linq.Expressions;

#pragma warning disable CS1591
    public interface INestParseProvider<T>
    {
        string[] SupportKinds { get; }
        ParserOptions<Expression> CreateOptions(ParserOptions<T> options);
        T Invoke(ParserOptions<T> options, Expression nestExpression, ParserOptions<Expression> nestOptions);
    }
#pragma warning restore CS1591
}
