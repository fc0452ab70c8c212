using System;

namespace RalmeLia.Data;

/// <summary>
/// Specifies filtering criteria using an SQL HAVING clause for a class or struct.
/// </summary>
/// <remarks>Use this attribute to define additional filtering logic in queries where the attribute
/// is applied. The HAVING clause is used to filter records that result from a GROUP BY statement. Only one instance of
/// this attribute can be applied per class or struct, and it is inherited by derived types.</remarks>
[AttributeUsage(AttributeTargets.Struct | AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
public class SqlHavingAttribute : SqlWhereAttribute
{
    /// <summary>
    /// Derives from SqlWhereAttribute, so a lookup by that base type also matches this attribute
    /// and its And/Or subclasses.
    /// </summary>
    public SqlHavingAttribute(string rawCondition) : base(rawCondition)
    {
    }

    /// <summary>
    /// Left/right form, forwarded unchanged to the SqlWhereAttribute constructor.
    /// </summary>
    public SqlHavingAttribute(string left, string right) : base(left, right)
    {
    }
}
