/*
 * Handles a caret node by visiting the operands at children 0 and 2 and handing both to the
 * provider's Caret policy. Child 1 is the operator token and is never visited.
 */
using Antlr4.Runtime.Tree;
using System;
using System.Linq.Expressions;

namespace RalmeLia.Expressions
{
    internal class CaretExpressionVisitor<T, TContext> : NodeExpressionVisitor<T, TContext>
            where TContext : IParseTree
    {
        public CaretExpressionVisitor(IServiceProvider services) : base(services)
        {
        }

        public override T? Visit(IExpressionVisitor<T> treeVisitor, TContext context, ParserOptions<T> options)
        {
            var left = treeVisitor.Visit(context.GetChild(0), options);
            var right = treeVisitor.Visit(context.GetChild(2), options);

            // The null-forgiving operators only silence warnings, so a null visit result still
            // reaches Caret as it is.
            return this._provider.Caret(left!, right!, options);
        }
    }
}
