/*
 * Handles the *, / and % operators. Both operands are visited before the operator text is read, so
 * an unrecognised operator still evaluates both sides before the InternalParseException.
 */
using Antlr4.Runtime.Tree;
using System;
using System.Linq.Expressions;

namespace RalmeLia.Expressions
{
    internal class MultiplicativeExpressionVisitor<T, TContext> : NodeExpressionVisitor<T, TContext>
            where TContext : IParseTree
    {
        public MultiplicativeExpressionVisitor(IServiceProvider services) : base(services)
        {
        }

        public override T? Visit(IExpressionVisitor<T> treeVisitor, TContext context, ParserOptions<T> options)
        {
            T? left = treeVisitor.Visit(context.GetChild(0), options);
            T? right = treeVisitor.Visit(context.GetChild(2), options);

            var bop = context.GetChild(1).GetText();

            // uop: '/' | '*' | '%'
            // div, mult, mod
            switch (bop)
            {
                case "/":
                    return this._provider.Division(left, right, options);
                case "*":
                    return this._provider.Multiply(left, right, options);
                case "%":
                    // For example, "a % b" reaches the provider's Modulus with both visited
                    // operands and the options.
                    return this._provider.Modulus(left, right, options);
                default:
                    throw new InternalParseException("multiplicative: " + bop);
            }
        }
    }
}
