/*
 * Evaluates a binary && or || node. It reads the operator from the middle child and visits the
 * left operand first. When the provider supports short-circuiting, it folds the node to a bool
 * constant, visiting the right operand only if the left one has not already decided the answer.
 * Otherwise it visits both operands and has the provider build an OrElse or AndAlso node from
 * them.
 */
using Antlr4.Runtime.Tree;
using System;
using System.Linq.Expressions;

namespace RalmeLia.Expressions
{
    internal class AndorExpressionVisitor<T, TContext> : NodeExpressionVisitor<T, TContext>
            where TContext : IParseTree
    {
        public AndorExpressionVisitor(IServiceProvider services) : base(services)
        {
        }

        public override T? Visit(IExpressionVisitor<T> treeVisitor, TContext context, ParserOptions<T> options)
        {
            // The operator is the text of child 1, between the operand children 0 and 2.
            string? bop = context.GetChild(1).GetText();
            if (this.IsOrOperator(bop) && this.IsAndOperator(bop))
            {
                throw new InternalParseException("andor: " + bop);
            }

            T? left = treeVisitor.Visit(context.GetChild(0), options);

            // ShortCircuit 적용 가능 여부
            if (this._provider.SupportShortCircuit == true)
            {
                // The provider turns the evaluated left operand into a bool, which decides whether
                // the right side is needed at all.
                var isShortCircuit = this._provider.ShortCircuit(left);
                // or인 경우 bool이 참이라면 왼쪽만 평가
                if (isShortCircuit && this.IsOrOperator(bop))
                {
                    // For example, with "a || b" and a true, child 2 is never visited.
                    return this._provider.Constant(true, typeof(bool));
                }

                // and인 경우 bool이 거짓이라면 왼쪽만 평가
                if (!isShortCircuit && this.IsAndOperator(bop))
                {
                    return this._provider.Constant(false, typeof(bool));
                }

                // Reached only when the left operand did not settle the result, so the right side
                // is evaluated here and reduced to a bool in the same way.
                var right = treeVisitor.Visit(context.GetChild(2), options);
                var followingCondition = this._provider.ShortCircuit(right);

                // For example, && with a true left and a false right gives Constant(false).
                return this.IsOrOperator(bop) ? this._provider.Constant(isShortCircuit || followingCondition, typeof(bool)) :
                                                this._provider.Constant(isShortCircuit && followingCondition, typeof(bool));
            }
            else // 즉시 평가
            {
                var right = treeVisitor.Visit(context.GetChild(2), options);

                // Both operands have been visited, and the provider combines them into a single
                // node instead of a constant.
                return this.IsOrOperator(bop) ? this._provider.OrElse(left, right, options) :
                                                this._provider.AndAlso(left, right, options);
            }
        }

        /// <summary>
        /// This is virtual so that a subclass can recognise other spellings of the operators.
        /// </summary>
        protected virtual bool IsAndOperator(string? bop)
        {
            return bop == "&&";
        }

        protected virtual bool IsOrOperator(string? bop)
        {
            return bop == "||";
        }
    }
}
