/*
 * Evaluates a DataWindow expression directly. The base class parses the text into a syntax tree,
 * which the evaluation visitor taken from the service provider then walks.
 */
using DataWindow.Grammar.Antlr;
using Microsoft.Extensions.DependencyInjection;
using RalmeLia.Expressions;

namespace DallaVo.Data;

internal class DwEvaluateExpressionParser : DwParserBase, IEvaluateExpressionParser
{
    private readonly IExpressionVisitor<EvaluateResult> _visitor;

    public DwEvaluateExpressionParser(IServiceProvider provider)
        : base(provider)
    {
        _visitor = provider.GetService<IExpressionVisitor<EvaluateResult>>();
    }

    public object Parse(EvaluateParserOptions options)
    {
        var context = GetContext(options.Expression);
        var result = _visitor.Visit(context, options);

        // A null visitor result yields null rather than throwing.
        return result?.Value;
    }
}
