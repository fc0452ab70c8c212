/*
 * Bridges evaluation to compiled expressions. It creates compile options under the "Default" kind,
 * then compiles the nested expression and invokes it against the data source.
 */
using System.Linq.Expressions;

namespace RalmeLia.Expressions
{
    internal class EvaluateNestParseProvider : INestParseProvider<EvaluateResult>
    {
        public virtual string[]? SupportKinds => new string[] { "Default" };

        public virtual ParserOptions<Expression> CreateOptions(ParserOptions<EvaluateResult> options)
        {
            // The source type is the data source's runtime type, or null when there is no data
            // source.
            return new CompileParserOptions(null, "Default", options.DataSource?.GetType(), options.DataSource, options.CustomData);
        }

        public virtual EvaluateResult Invoke(ParserOptions<EvaluateResult> options, Expression nestExpression, ParserOptions<Expression> nestOptions)
        {
            var script = new CompileScript(nestExpression, nestOptions);
            // The data source is the compiled delegate's single argument, and the result is
            // wrapped with the type object.
            return new EvaluateResult(script.Compile().Invoke(new object[] { options.DataSource! }));
        }
    }
}
