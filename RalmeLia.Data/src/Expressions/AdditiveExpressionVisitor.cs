/*
 * Evaluates a binary additive node by visiting both operands through the shared tree visitor and
 * then choosing subtraction or addition on the provider from the operator text.
 */
using System;
using Antlr4.Runtime.Tree;

namespace RalmeLia.Expressions
{
    internal class AdditiveExpressionVisitor<T, TContext> : NodeExpressionVisitor<T, TContext>
        where TContext : IParseTree
    {
        public AdditiveExpressionVisitor(IServiceProvider services) : base(services)
        {
        }

        public override T Visit(IExpressionVisitor<T> treeVisitor, TContext context, ParserOptions<T> options)
        {
            // Children 0 and 2 are the operands and child 1 is the operator token. Both operands
            // are evaluated before the operator is checked, so an unknown operator such as "*"
            // fails with "additive: *" only after both sides have been visited.
            var left = treeVisitor.Visit(context.GetChild(0), options);
            var right = treeVisitor.Visit(context.GetChild(2), options);
            var op = context.GetChild(1).GetText();

            return op switch
            {
                ExpressionConstants.TOKEN_OP_DASH => _provider.Subtraction(left, right, options),
                ExpressionConstants.TOKEN_OP_PLUS => _provider.Addition(left, right, options),
                _ => throw new InternalParseException("additive: " + op),
            };
        }
    }
}
