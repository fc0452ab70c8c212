/*
 * Applies a sign: the operator is child 0 and the operand is child 1. The operand is visited
 * before the operator is checked. Plus returns the operand unchanged, with no node or conversion,
 * minus goes through the provider's Negative, and any other operator throws NotSupportedException.
 */
using Antlr4.Runtime.Tree;
using System;
using System.Linq.Expressions;

namespace RalmeLia.Expressions
{
    internal class UnitaryExpressionVisitor<T, TContext> : NodeExpressionVisitor<T, TContext>
            where TContext : IParseTree
    {
        public UnitaryExpressionVisitor(IServiceProvider services) : base(services)
        {
        }

        public override T? Visit(IExpressionVisitor<T> treeVisitor, TContext context, ParserOptions<T> options)
        {
            var expression = context.GetChild(1);

            // uop: '+' | '-' 
            var bop = context.GetChild(0).GetText();

            var result = treeVisitor.Visit(expression, options);

            // plus, minus
            switch (bop)
            {
                case "+":
                    return result;
                case "-":
                    return this._provider.Negative(result);
                default:
                    throw new NotSupportedException("unitary: " + bop);
            }
        }
    }
}
