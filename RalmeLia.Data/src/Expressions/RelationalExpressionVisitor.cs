/*
 * Handles comparison and bitwise binary nodes. Besides the six comparisons it also maps & and | to
 * the provider's And and Or, which take no options. Both operands are visited before the operator
 * is checked. Any other operator throws NotSupportedException after both sides have been
 * evaluated.
 */
using Antlr4.Runtime.Tree;
using System;
using System.Linq.Expressions;

namespace RalmeLia.Expressions
{
    internal class RelationalExpressionVisitor<T, TContext> : NodeExpressionVisitor<T, TContext>
          where TContext : IParseTree
    {
        public RelationalExpressionVisitor(IServiceProvider services) : base(services)
        {
        }

        public override T? Visit(IExpressionVisitor<T> treeVisitor, TContext context, ParserOptions<T> options)
        {
            var left = treeVisitor.Visit(context.GetChild(0), options);
            var right = treeVisitor.Visit(context.GetChild(2), options);

            var bop = context.GetChild(1).GetText();

            // bop: '>' | '<' | '>=' | '<=' | '==' | '!='
            // gt, lt, gte, lte, eq, neq
            switch (bop)
            {
                case ">=":
                    return this._provider.GreaterThanOrEqual(left, right, options);
                case ">":
                    return this._provider.GreaterThan(left, right, options);
                case "<=":
                    return this._provider.LessThanOrEqual(left, right, options);
                case "<":
                    return this._provider.LessThan(left, right, options);
                case "&":
                    // The bitwise operators share this switch, but unlike the comparisons they get
                    // no options.
                    return this._provider.And(left, right);
                case "|":
                    return this._provider.Or(left, right);
                case "==":
                    return this._provider.Equal(left, right, options);
                case "!=":
                    return this._provider.NotEqual(left, right, options);
                default:
                    throw new NotSupportedException("relational: " + bop);
            }
        }
    }
}
