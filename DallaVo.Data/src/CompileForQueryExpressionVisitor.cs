/*
 * Compiles a for-query function call. The inner query is visited under nested options and turned
 * into a value through the nest parser. That value is wrapped as a one-item argument list and
 * passed to the method named by the identifier.
 */
using DataWindow.Grammar.Antlr;
using RalmeLia.Expressions;
using System.Linq.Expressions;

namespace DallaVo.Data;

internal class CompileForQueryExpressionVisitor : ForQueryExpressionVisitor<Expression>
{
    public CompileForQueryExpressionVisitor(IServiceProvider services)
        : base(services)
    {
    }

    public override Expression Visit(IExpressionVisitor<Expression> treeVisitor, DataWindowParser.Expression_for_functionContext context, ParserOptions<Expression> options)
    {
        var newOptions = _provider.NestParser.CreateOptions(options);

        var visitor = new ForQueryExpressionVisitor(_policyProvider, treeVisitor);
        var expr = visitor.Visit(context.expression_for_query(), newOptions);

        var expr2 = _provider.NestParser.Invoke(options, expr, newOptions);

        var arg = _provider.List(new[] { expr2 });
        var name = context.TOKEN_IDENTIFIER().GetText();

        if (_provider.TryInvokeMethod(name, arg, options, out expr2))
        {
            // The statement type recorded for the inner query is copied to the call result, so
            // later steps still see it.
            if (newOptions.StatementTypes.TryGetValue(expr, out var type))
                options.StatementTypes[expr2] = type;

            return expr2;
        }

        // Reached when no method with this name accepts the single nested argument.
        throw new MethodNotSupportedException(name);
    }
}
