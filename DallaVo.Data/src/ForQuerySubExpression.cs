/*
 * Collects the expression parts of one for-query and feeds them to GeneateQuery, a lambda that
 * builds a ForQuery from them; CheckValue must run before ToArgumentList.
 */
using System;
using System.Linq.Expressions;
using System.Collections.Generic;

namespace DallaVo.Data;

internal class ForQuerySubExpression
{
    /// <summary>
    /// Typed null constants used for absent optional parts, matching GeneateQuery's parameter types
    /// so Expression.Invoke accepts them.
    /// </summary>
    private static readonly Expression _group = Expression.Constant(null, typeof(Func<object, object>));
    private static readonly Expression _distinct = Expression.Constant(null, typeof(IEqualityComparer<object>));
    private static readonly Expression _predicate = Expression.Constant(null, typeof(Func<object, bool>));

    public static Expression<Func<string, Type, Func<object, object>, Func<object, object>, Func<object, bool>, IEqualityComparer<object>, ForQuery>> GeneateQuery =>
        (rawArgs, returntype, selector, group, predicate, distinct) => new ForQuery()
        {
            RawArgs = rawArgs,
            SelectorReturnType = returntype,
            Selector = selector,
            Group = group,
            Predicate = predicate,
            Distinct = distinct
        };

    public Expression RawArgs { get; set; }
    public Expression ReturnType { get; set; }
    public Expression Column { get; set; }
    public Expression Selector { get; set; }
    public Expression Group { get; set; }
    public Expression Distinct { get; set; }
    public Expression Predicate { get; set; }

    public void CheckValue()
    {
        if (Group is null) Group = _group;
        if (Distinct is null) Distinct = _distinct;
        if (Predicate is null) Predicate = _predicate;
    }

    /// <summary>
    /// The order must match GeneateQuery's parameters: raw args, return type, selector, group,
    /// predicate, distinct; predicate comes before distinct.
    /// </summary>
    public Expression[] ToArgumentList()
    {
        return
        [
            RawArgs,
            ReturnType,
            Selector,
            Group,
            Predicate,
            Distinct,
        ];
    }
}
