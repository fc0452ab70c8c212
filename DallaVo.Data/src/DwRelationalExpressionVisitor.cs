/*
 * Compiles a relational node. Both operands are visited through the tree visitor, left first, and
 * the operator token is then mapped to the provider's NotEqual or Equal.
 */
using Antlr4.Runtime.Misc;
using DataWindow.Grammar.Antlr;
using RalmeLia.Expressions;
using System;
using System.Linq.Expressions;

namespace DallaVo.Data
{
    internal class DwRelationalExpressionVisitor<T> : NodeExpressionVisitor<T, DataWindowParser.Dw_expression_relationalContext>
    {
        public DwRelationalExpressionVisitor(IServiceProvider services) : base(services)
        {
        }

        public override T Visit(IExpressionVisitor<T> treeVisitor, DataWindowParser.Dw_expression_relationalContext context, ParserOptions<T> options)
        {
            // Both operands are visited before the operator is examined, so their visits run even
            // when the operator then throws.
            T left = treeVisitor.Visit(context.dw_expression(0), options);
            T right = treeVisitor.Visit(context.dw_expression(1), options);

            var tokenType = context.bop.Type;
            // Only the two not-equal tokens and the equal token are handled; any other operator
            // throws with its text.
            switch (tokenType) {
                case DataWindowParser.TOKEN_OP_NEQ:
                case DataWindowParser.TOKEN_OP_NOTEQ:
                    return _provider.NotEqual(left, right, options);
                case DataWindowParser.TOKEN_OP_EQUAL:
                    return _provider.Equal(left, right, options);
                default:
                    // The exception message is the operator text prefixed with "relational: ".
                    throw new InternalParseException("relational: " + context.bop.Text);
            }
        }
    }
}
