/*
 * Compiles a parsed for-query, or any other expression tree, into an expression that creates a
 * ForQuery at run time. Visit picks the column and turns it into an object-taking selector via
 * RepleceParameter. It then adds an optional group key and distinct comparer, the raw token text
 * and a null-check predicate. ForQuerySubOptions collects each part's used parameters: Stash after
 * each part keeps them apart, and Flush returns them all to the caller's options.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Text;
using Antlr4.Runtime.Misc;
using Antlr4.Runtime.Tree;
using DataWindow.Grammar.Antlr;
using static DataWindow.Grammar.Antlr.DataWindowParser;
using RalmeLia.Commons;
using RalmeLia.Expressions;

namespace DallaVo.Data;

internal class ForQueryExpressionVisitor
{
    private readonly IDwPolicyProvider<Expression> _provider;
    private readonly IExpressionVisitor<Expression> _visitor;

    public string[] SupportKinds => ["Dw"];

    public ForQueryExpressionVisitor(IDwPolicyProvider<Expression> provider, IExpressionVisitor<Expression> treeVisitor)
    {
        _provider = provider;
        _visitor = treeVisitor;
    }

    public Expression Visit(IParseTree tree, ParserOptions<Expression> options)
    {
        var compileOptions = options as CompileParserOptions;
        var param = new ForQuerySubExpression();
        //這個 subOption 調用 ForQuery 時使用，在解析之前不會有特殊的參數
        //對於  ROW 本來就沒有特殊的參數，對於 dw_expression 為了避免使用到特殊參數會被轉成 lambda 轉嫁到 ForQuery 處理，需要將這些參數復原
        var subOptions = new ForQuerySubOptions(compileOptions);

        // A for-query context takes its column from the first of these found: a nested for-query,
        // an identifier token, a column token or a dw_expression; with none of them the result is
        // an empty expression.
        if (tree is Expression_for_queryContext forContext)
        {
            var forQueryItemsContext = forContext.expression_for_query();
            if (forQueryItemsContext is not null) return Visit(forQueryItemsContext, options); // combination

            var identifierNode = forContext.TOKEN_IDENTIFIER();
            if (identifierNode is not null)
            {
                param.Column = _provider.Identifier(identifierNode.GetText(), subOptions);
            }
            else
            {
                var columnNode = forContext.TOKEN_COLUMN();
                if (columnNode is not null)
                {
                    param.Column = _provider.Identifier(columnNode.GetText(), subOptions);
                }
                else
                {
                    var exprNode = forContext.dw_expression();
                    if (exprNode is not null)
                    {
                        param.Column = _visitor.Visit(exprNode, subOptions);
                    }
                }
            }

            if (param.Column is not null)
            {
                // The column is boxed to object so every selector fits Func<object, object>; its
                // real type is kept only in ReturnType and StatementTypes.
                param.Selector = Expression.Convert(param.Column, typeof(object));
                param.Selector = RepleceParameter(param.Selector, subOptions);
                subOptions.Stash(); // 先暫存 Selector 使用到的參數
            }
            else
            {
                return Expression.Empty();
            }
            // 處理 Group Expression
            if (TryVisitGroupRange(forContext, subOptions, out Expression groupExpr))
            {
                param.Group = groupExpr;
                subOptions.Stash();
            }
            // 處理 Distinct Expression
            if (TryVisitDistinct(forContext, subOptions, param, out Expression distinctExpr))
            {
                param.Distinct = distinctExpr;
                subOptions.Stash();
            }
        }
        else
        {
            // Any other tree is treated as a bare column expression, with no group or distinct
            // part.
            param.Column = _visitor.Visit(tree, subOptions);
            if (param.Column is null) return Expression.Empty();
            param.Selector = Expression.Convert(param.Column, typeof(object));
            param.Selector = RepleceParameter(param.Selector, subOptions);
        }
        // RawArgs is every terminal token of the tree, each followed by a space, e.g. tokens A, (,
        // B, ) give "A ( B )" once Trim removes the last space.
        var rawArgs = new StringBuilder();
        BuildContent(tree, rawArgs);
        param.RawArgs = Expression.Constant(rawArgs.ToString().Trim());
        param.ReturnType = Expression.Constant(param.Column.Type); //Selector的回傳值,不一定能直接看computed
        param.Predicate = GetPredicateExpression(param.Selector);
        param.CheckValue();

        // Arguments follow the order of GeneateQuery's parameters; CheckValue has already filled
        // missing parts with typed nulls so the invocation type-checks.
        var invocation = Expression.Invoke(ForQuerySubExpression.GeneateQuery, param.ToArgumentList());
        subOptions.Flush();
        // The invocation yields a ForQuery, so the column's own type is recorded separately here.
        compileOptions.StatementTypes[invocation] = param.Column.Type;
        return invocation;
    }

    /// <summary>
    /// Wraps body in a lambda over one object parameter. If the body used the sub-model parameter,
    /// it becomes a lambda over all used parameters, invoked with the sub-model one replaced by the
    /// object parameter cast to its type, e.g. used [a, row] with row as sub-model gives obj =&gt;
    /// ((a, row) =&gt; body)(a, (RowType)obj); the sub-model parameter is then removed from the
    /// used list.
    /// </summary>
    private Expression RepleceParameter(Expression body, ForQuerySubOptions subOptions)
    {
        var parameter = Expression.Parameter(typeof(object));
        if (subOptions.SubModelParameter is not null)
        {
            var parameters = subOptions.UsedParameters.ToList();
            int index = parameters.IndexOf(subOptions.SubModelParameter);
            if (body is LambdaExpression lambda)
            {
                body = lambda.Body;
            }
            body = Expression.Lambda(body, parameters);
            UnaryExpression converted = Expression.Convert(parameter, subOptions.SubModelParameter.Type);
            var converteds = parameters.Cast<Expression>().ToList();
            converteds[index] = converted;
            body = Expression.Invoke(body, converteds);
            subOptions.RemoveSubParameter();
        }
        body = Expression.Lambda(body, parameter);
        return body;
    }

    /// <summary>
    /// Reuses the selector's parameters; compares the body with null when CanAssignedNull accepts
    /// its type, otherwise returns constant true. A non-lambda gives an empty expression.
    /// </summary>
    private Expression GetPredicateExpression(Expression selector)
    {
        if (selector is LambdaExpression lambdaExpr)
        {
            var returnType = lambdaExpr.Body.Type;
            var expr = !returnType.CanAssignedNull() ?
                    (Expression)Expression.Constant(true)
                    : Expression.NotEqual(lambdaExpr.Body, Expression.Constant(null, returnType)); //不是就會都會有判斷式
            return Expression.Lambda(expr, lambdaExpr.Parameters);
        }
        return Expression.Empty();
    }

    private void BuildContent(IParseTree tree, StringBuilder builder)
    {
        if (tree is ITerminalNode terminalNode)
        {
            builder.Append(terminalNode.GetText() + " ");
        }
        for (int i = 0; i < tree.ChildCount; i++)
        {
            BuildContent(tree.GetChild(i), builder);
        }
    }

    /// <summary>
    /// Builds new ObjectEqualityComparer((x, y) =&gt; ...). Listed dw_expressions are each compared
    /// on x and y and joined with AndAlso, so all must match; with none listed, the selector
    /// results are compared.
    /// </summary>
    private bool TryVisitDistinct(Expression_for_queryContext context, ForQuerySubOptions subOptions,
        ForQuerySubExpression subExpr, out Expression distinctExpr)
    {
        distinctExpr = null;
        var distinctContext = context.expression_for_distinct();
        if (distinctContext is null)
        {
            return false;
        }
        Expression equalExpr = null;
        var dwExprContexts = distinctContext.dw_expression();
        var param_x = Expression.Parameter(typeof(object), "x");
        var param_y = Expression.Parameter(typeof(object), "y");
        if (dwExprContexts is not null && dwExprContexts.Length > 0)
        {
            foreach (var item in dwExprContexts)
            {
                var expr = _visitor.Visit(item, subOptions);//這邊已經先將 x 參數加入 UsedParameters
                expr = RepleceParameter(expr, subOptions);
                var itemEqualExpr = Expression.Equal(
                    Expression.Invoke(expr, param_x),
                    Expression.Invoke(expr, param_y)
                    );
                equalExpr = equalExpr != null ?
                    Expression.AndAlso(itemEqualExpr, equalExpr) :
                    itemEqualExpr;
            }
        }
        else
        {
            // Both results are cast back to the column type so value types compare by value;
            // Expression.Equal on two object operands would compare references.
            var subInvokeExpr = Expression.Invoke(subExpr.Selector, param_x);
            var rawInvokeExpr = Expression.Invoke(subExpr.Selector, param_y);
            equalExpr = Expression.Equal(
                Expression.Convert(subInvokeExpr, subExpr.Column.Type),
                Expression.Convert(rawInvokeExpr, subExpr.Column.Type));
        }

        var lambda = Expression.Lambda(equalExpr, param_x, param_y);
        distinctExpr = Expression.New(typeof(ObjectEqualityComparer).GetConstructor([lambda.Type]), lambda);
        return true;
    }

    /// <summary>
    /// Only a range with the GROUP keyword yields a key: the integer after it goes to the
    /// provider's GroupBy. Any other range form returns false, so no group is applied.
    /// </summary>
    private bool TryVisitGroupRange(Expression_for_queryContext context, ForQuerySubOptions subOptions, out Expression rangeExpr)
    {
        rangeExpr = null;
        var rangeContext = context.expression_for_range();
        if (rangeContext is null) return false;
        if (rangeContext.TOKEN_KEY_GROUP() is not null)
        {
            var index = int.Parse(rangeContext.TOKEN_CONST_INTEGER().GetText());
            var groupExpr = _provider.GroupBy(index, subOptions);
            rangeExpr = RepleceParameter(groupExpr, subOptions);
            return true;
        }
        return false;
    }
}
