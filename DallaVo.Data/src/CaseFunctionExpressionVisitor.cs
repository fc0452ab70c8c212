/*
 * Turns a DataWindow CASE expression into the policy provider's result type. The tested factor is
 * visited once, and each WHEN value becomes a condition on it. Several values in one WHEN are
 * OR-combined, and each WHEN is paired with its THEN. The pairs and the optional ELSE result go to
 * Case. A provider that supports short-circuiting can end evaluation at the first WHEN value it
 * reports as decisive.
 */
using DataWindow.Grammar.Antlr;
using RalmeLia.Expressions;

namespace DallaVo.Data;

internal class CaseFunctionExpressionVisitor<T>(IServiceProvider services) : DwNodeExpressionVisitor<T, DataWindowParser.Expression_case_functionContext>(services)
{
    public override T Visit(IExpressionVisitor<T> treeVisitor, DataWindowParser.Expression_case_functionContext context, ParserOptions<T> options)
    {
        var factor = treeVisitor.Visit(context.factor, options);
        var cases = context.expression_case_when();
        // Pairs stay in source order, so Case receives the WHENs in the order they were written.
        var whenThens = new List<(T? when, T then)>();
        foreach (var @case in cases)
        {
            // Null until the first value of this WHEN is visited; later values are OR-ed onto it.
            T? when = default;
            foreach (var whenValue in @case.expression_case_when_value())
            {
                var item = VisitWhenValue(treeVisitor, whenValue, options, factor);
                // With short-circuit support, the first item the provider reports as decisive
                // returns that WHEN's THEN immediately, and nothing after it is visited.
                if (_policyProvider.SupportShortCircuit && _policyProvider.ShortCircuit(item))
                    return treeVisitor.Visit(@case.dw_expression(), options);
                // For WHEN 1, 2 this gives OrElse(Equal(factor, 1), Equal(factor, 2)).
                if (when != null)
                    when = _policyProvider.OrElse(when, item, options);
                else
                    when = item;
            }
            // Pairs are collected only without short-circuit support, so with it Case receives an
            // empty list and only the ELSE value.
            if (!_policyProvider.SupportShortCircuit)
            {
                var thenValue = treeVisitor.Visit(@case.dw_expression(), options);
                whenThens.Add((when, thenValue));
            }
        }

        // Without an ELSE clause, Case gets default(T) as the fallback.
        T? coda = context.coda == null ? default : treeVisitor.Visit(context.coda, options);
        return _policyProvider.Case(whenThens, coda);
    }

    /// <summary>
    /// Builds one condition comparing the already-visited factor against a single WHEN value, which
    /// can be a plain value, an IS comparison or a TO range.
    /// </summary>
    private T VisitWhenValue(IExpressionVisitor<T> treeVisitor, DataWindowParser.Expression_case_when_valueContext context, ParserOptions<T> options, T factor)
    {
        T? condition = default;
        switch (context)
        {
            // A bare value means equality with the factor.
            case DataWindowParser.When_valueContext wv:
                var valueExpr = wv.dw_expression();
                var value = treeVisitor.Visit(valueExpr, options);
                condition = _policyProvider.Equal(factor, value, options);
                break;
            // The IS form maps each of six comparison tokens to the matching provider comparison;
            // any other operator token throws NotSupportedException.
            case DataWindowParser.When_isContext isC:
                var isExpr = isC.dw_expression();
                var isValue = treeVisitor.Visit(isExpr, options);
                // The cases are token types from the generated parser.
                var op = isC.op.Type;
                switch (op)
                {
                    case DataWindowParser.TOKEN_OP_EQUAL:
                        condition = _policyProvider.Equal(factor, isValue, options);
                        break;
                    case DataWindowParser.TOKEN_OP_NEQ:
                        condition = _policyProvider.NotEqual(factor, isValue, options);
                        break;
                    case DataWindowParser.TOKEN_OP_GT:
                        condition = _policyProvider.GreaterThan(factor, isValue, options);
                        break;
                    case DataWindowParser.TOKEN_OP_LT:
                        condition = _policyProvider.LessThan(factor, isValue, options);
                        break;
                    case DataWindowParser.TOKEN_OP_GE:
                        condition = _policyProvider.GreaterThanOrEqual(factor, isValue, options);
                        break;
                    case DataWindowParser.TOKEN_OP_LE:
                        condition = _policyProvider.LessThanOrEqual(factor, isValue, options);
                        break;
                    default:
                        throw new NotSupportedException($"is operator type: {isC.op.Type}");
                }
                break;
            // The TO form is an inclusive range: WHEN 1 TO 5 becomes factor >= 1 AndAlso factor <=
            // 5.
            case DataWindowParser.When_toContext vt:
                var lower = treeVisitor.Visit(vt.dw_expression(0), options);
                var upper = treeVisitor.Visit(vt.dw_expression(1), options);
                condition = _policyProvider.AndAlso(_policyProvider.GreaterThanOrEqual(factor, lower, options), _policyProvider.LessThanOrEqual(factor, upper, options), options);
                break;
            // The null-conditional keeps the message-building from failing when the context is
            // null.
            default: throw new InternalParseException($"when value type: {context?.GetType()}");
        }
        return condition;
    }
}
