/*
 * Compiles a general function call and falls back to nested parsing when the base visitor rejects
 * it. The fallback treats the call's expression list as a for-query. The list is visited under
 * options made by the nest parser and invoked through that parser. The result is then wrapped as a
 * single argument and handed to the named method, and its statement type is carried over.
 */
using DataWindow.Grammar.Antlr;
using RalmeLia.Expressions;
using System.Linq.Expressions;

namespace DallaVo.Data;

internal class CompileOtherExpressionVisitor : OtherFunctionExpressionVisitor<Expression, DataWindowParser.Expression_other_functionContext>
{
    public CompileOtherExpressionVisitor(IServiceProvider services)
        : base(services)
    {

    }

    public override Expression Visit(IExpressionVisitor<Expression> treeVisitor, DataWindowParser.Expression_other_functionContext context, ParserOptions<Expression> options)
    {
        try
        {
            return base.Visit(treeVisitor, context, options);

        }
        catch (NotSupportedException)
        {
            // Only NotSupportedException leads to the fallback; other exceptions from the base
            // visitor pass through unchanged.
            return NestParse(treeVisitor, context, options);
        }
    }

    private Expression NestParse(IExpressionVisitor<Expression> treeVisitor, DataWindowParser.Expression_other_functionContext context, ParserOptions<Expression> options)
    {
        var forQuery = context.expression_list();
        var name = context.TOKEN_IDENTIFIER().GetText();

        if (forQuery is not null)
        {
            var newOptions = _provider.NestParser.CreateOptions(options);

            var visitor = new ForQueryExpressionVisitor((IDwPolicyProvider<Expression>)_provider, treeVisitor);
            Expression nest = null;
            try
            {
                nest = visitor.Visit(forQuery, newOptions);
            }
            catch (Exception)
            {
                // Any failure while visiting the nested list is reported as an unsupported method,
                // so the caller sees the function name rather than the inner error.
                throw new MethodNotSupportedException(name);
            }

            var invokeExpr = _provider.NestParser.Invoke(options, nest, newOptions);
            invokeExpr = _provider.List(new[] { invokeExpr });

            if (_provider.TryInvokeMethod(name, invokeExpr, options, out var result))
            {
                if (newOptions.StatementTypes.TryGetValue(nest, out var type))
                    options.StatementTypes[result] = type;

                return result;
            }
        }

        // Also reached when the call has no expression list at all.
        throw new MethodNotSupportedException(name);
    }
}
