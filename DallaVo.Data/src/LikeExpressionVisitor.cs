/*
 * Compiles a LIKE node. The tested expression and the pattern literal are always visited, the
 * escape literal only when ESCAPE is present, and all of them go to the policy provider's Like
 * along with the NOT flag.
 */
using Antlr4.Runtime.Misc;
using DataWindow.Grammar.Antlr;
using RalmeLia.Expressions;
using System;

namespace DallaVo.Data
{
    internal class LikeExpressionVisitor<T> : DwNodeExpressionVisitor<T, DataWindowParser.Dw_expression_likeContext>
    {
        public LikeExpressionVisitor(IServiceProvider services) : base(services)
        {
        }

        public override T Visit(IExpressionVisitor<T> treeVisitor, DataWindowParser.Dw_expression_likeContext context, ParserOptions<T> options)
        {
            T factor = treeVisitor.Visit(context.dw_expression(), options);
            T pattern = treeVisitor.Visit(context.literal(0), options);
            // Without ESCAPE the escape stays default(T), which is null for reference types;
            // DwCompilePolicyProvider.Like treats null as no escape character.
            T escape = default(T);
            if (context.TOKEN_KEY_ESCAPE() != null)
            {
                escape = treeVisitor.Visit(context.literal(1), options);
            }
            bool isNot = context.TOKEN_KEY_NOT() != null;
            return _policyProvider.Like(factor, pattern, escape, isNot, options);
        }
    }
}
