using System;

namespace RalmeLia.Data;

/// <summary>
/// Specifies an SQL "OR" WHERE clause to be included when filtering query results.
/// </summary>
/// <remarks>Apply this attribute to a class or struct to define additional OR conditions in a WHERE clause
/// for database queries. Multiple instances of this attribute can be used to combine several OR conditions. This
/// attribute is typically used with object-relational mapping (ORM) frameworks to customize query filtering based on
/// metadata.</remarks>
[AttributeUsage(AttributeTargets.Struct | AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
public class SqlOrWhereAttribute : SqlWhereAttribute
{
    /// <summary>
    /// Derives from SqlWhereAttribute directly, not from SqlHavingAttribute, so it belongs to the
    /// where set.
    /// </summary>
    public SqlOrWhereAttribute(string rawCondition) : base(rawCondition)
    {
    }

    /// <summary>
    /// Left/right form, forwarded unchanged to the SqlWhereAttribute constructor.
    /// </summary>
    public SqlOrWhereAttribute(string left, string right) : base(left, right)
    {
    }
}
