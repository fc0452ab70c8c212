/*
 * Supplies the Dw-specific pieces of compiled expression trees on top of the general compile
 * policy: string-aware addition, null tests, CASE chains, column lookup, TO, group references, IN,
 * BETWEEN and LIKE. Most results are built from the base Condition, AndAlso, Not and Identifier,
 * or from dynamic calls. CASE and IN box their parts to object, so branches and list items of
 * different types can be mixed.
 */
using RalmeLia.Commons;
using RalmeLia.Expressions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Text;

namespace DallaVo.Data
{
    internal class DwCompilePolicyProvider : CompilePolicyProvider, IDwPolicyProvider<Expression>
    {
        public DwCompilePolicyProvider(IServiceProvider services) : base(services)
        {
        }


        public override Expression Addition(Expression left, Expression right, ParserOptions<Expression> options)
        {
            // When either side is a string, the base addition result is wrapped by SafeOperation
            // so that a null operand gives a null result.
            if (left.Type == typeof(string) || right.Type == typeof(string))
            {
                return SafeOperation(left, right, base.Addition(left, right, options));
            }
            else
            {
                return base.Addition(left, right, options);
            }
        }

        public Expression IsNull(Expression value)
        {
            // The value is boxed first, so value, nullable and reference types can all be compared
            // with a null constant.
            return Expression.Equal(Expression.Convert(value, typeof(object)), Expression.Constant(null));
        }

        public Expression Case(IEnumerable<(Expression when, Expression then)> whens , Expression elseValue = null)
        {
            // With no else and no branches, the result is Expression.Empty(). With branches and no
            // else, the else is the boxed DefaultValue() of the first branch's type.
            if(elseValue == null)
            {
                if (whens.Any())
                {
                    elseValue = Expression.Constant(whens.First().then.Type.DefaultValue(), typeof(object));
                }
                else
                    return Expression.Empty();
            }
            return Case(whens.ToList(), elseValue);
        }

        /// <summary>
        /// Builds right-nested conditionals. For example, whens [a→1, b→2] with else 3 first
        /// recurses on [b→2], giving a ? 1 : (b ? 2 : 3). Both arms are boxed to object at every
        /// level so their types match.
        /// </summary>
        private Expression Case(List<(Expression when, Expression then)> whens, Expression elseValue)
        {
            var when = whens.First();
            var cond = when.when;
            var value = when.then;
            if (whens.Count != 1)
            {
                var tailIfs = whens.GetRange(1, whens.Count - 1);
                elseValue = Case(tailIfs, elseValue);
            }
            value = Expression.Convert(value, typeof(object));
            elseValue = Expression.Convert(elseValue, typeof(object));
            return Condition(cond, value, elseValue);
        }

        public Expression Column(string column, ParserOptions<Expression> options)
        {
            // A column reference resolves exactly like an identifier.
            return Identifier(column, options);
        }

        public Expression To(Expression left, Expression right, ParserOptions<Expression> options)
        {
            // TO compiles as the base AndAlso of its two sides.
            return AndAlso(left, right, options);
        }

        public Expression GroupBy(int level, ParserOptions<Expression> options)
        {
            // The level is looked up as Group metadata. A missing entry, or one that is not
            // GroupMetadata, ends in GroupNotSupportedException.
            if (_metadatas.TryGetMetadata(MetadataType.Group, level, options, out Metadata<Expression> metadata))
            {
                var groupMetadata = metadata as GroupMetadata<Expression>;
                if (groupMetadata != null)
                    return groupMetadata.Value;
            }
            throw new GroupNotSupportedException(level);
        }

        public Expression In(Expression factor, Expression values, bool isNot, ParserOptions<Expression> options)
        {
            // values must be a BlockExpression. DefaultExpression items are dropped and the rest
            // are boxed; for example, (1, 'a') becomes a List<object> holding 1 and 'a'.
            var exprList = ((BlockExpression)values).Expressions.Where(x => (x is DefaultExpression) == false).Select(m => Expression.Convert(m, typeof(object)));
            var list = Expression.ListInit(Expression.New(typeof(List<object>)), exprList);
            // The list is wrapped in an EnumerableQuery, and Contains is called on it dynamically
            // with the boxed factor.
            var query = Expression.New(typeof(EnumerableQuery<object>).GetConstructor(new Type[] { typeof(IEnumerable<object>) }), list);
            var realFactor = Expression.Convert(factor, typeof(object));
            var expr = DynamicCall.GetExpression("Contains", null, query, realFactor);
            return HandleNot(expr, isNot);
        }

        public Expression Between(Expression factor, Expression andLeft, Expression andRight, bool isNot, ParserOptions<Expression> options)
        {

            Expression handler(Expression expr, Func<Expression, Expression, Expression> comparer)
            {
                // A string constant bound is compared through a dynamic Compare call whose result
                // is checked against 0. Any other bound is type-synchronised with a copy of the
                // factor and compared directly.
                if(expr is ConstantExpression cexpr && cexpr.Value is string cstr)
                {
                    var left = factor;
                    // A bound containing _ or % is converted by ToPBBoundary, and the factor is
                    // cut to the converted length so only that prefix is compared.
                    if (cstr.IndexOf('_') >-1 || cstr.IndexOf('%') > -1)
                    {
                        cstr = DwExtensions.ToPBBoundary(cstr, true);
                        left = DynamicCall.GetExpression("Substring", left, Expression.Constant(0), Expression.Constant(cstr.Length));
                        cexpr = Expression.Constant(cstr);
                    }
                    var cpmValue = DynamicCall.GetExpression("Compare", left, cexpr);
                    return comparer(cpmValue, Expression.Constant(0));
                }
                var newLeft = factor;
                _synchronizer.SynchronizeType(ref newLeft, ref expr, false, null);
                return comparer(newLeft, expr);
            }
            var leftExpr = handler(andLeft, Expression.GreaterThanOrEqual);
            var rightExpr = handler(andRight, Expression.LessThanOrEqual);
            // Expression.And rather than AndAlso, so both bound checks are always evaluated.
            var body = Expression.And(leftExpr, rightExpr);
            return HandleNot(body, isNot);
        }

        public Expression Like(Expression factor, Expression pattern, Expression escape, bool isNot, ParserOptions<Expression> options)
        {
            // The pattern must be a constant. A null escape, or an empty escape string, leaves the
            // escape character as '\0'.
            string patternStr = ((ConstantExpression)pattern).Value.ToString();
            string escapeStr = ((ConstantExpression)escape)?.Value.ToString();
            char escapeChar = '\0';
            if(escapeStr != null && escapeStr.Length>0)
            {
                escapeChar = escapeStr[0];
            }

            // The pattern is converted while the tree is built, so the IsMatch call receives a
            // fixed pattern.
            var pbPattern = DwExtensions.ToPBPattern(patternStr, escapeChar);
            return HandleNot(DynamicCall.IsMatch(factor, pbPattern),isNot);
        }

        private Expression HandleNot (Expression expression, bool isNot)
        {
            if (isNot)
                return Not(expression);
            return expression;
        }

        private Expression SafeOperation(Expression left, Expression right, Expression value)
        {
            // Only nullable or reference results can hold null, so any other value type is
            // returned unchanged. Otherwise both operands are boxed and tested at run time, and a
            // typed null constant replaces the result when either one is null.
            if (value.Type.IsNullable() || value.Type.IsValueType == false)
            {
                Expression<Func<object, object, bool>> cond = (x,y) => x == null || y == null;
                return Expression.Condition(
                    Expression.Invoke(
                        cond,
                        Expression.Convert(left, typeof(object)),
                        Expression.Convert(right, typeof(object))),
                    Expression.Constant(null, value.Type),
                    value);
            }
            else 
                return value;
        }
    }
}
