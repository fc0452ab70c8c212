using System;

namespace RalmeLia.Data;

/// <summary>
/// Specifies an SQL "OR" condition for use in HAVING clauses of queries.
/// </summary>
/// <remarks>
/// The SqlOrHavingAttribute can be applied to classes or structs to include alternative conditions in the HAVING
/// clause of generated SQL queries. Multiple instances of this attribute can be used to define multiple OR conditions.
/// </remarks>
[AttributeUsage(AttributeTargets.Struct | AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
public class SqlOrHavingAttribute : SqlHavingAttribute
{
    /// <summary>
    /// Several instances are allowed per type, overriding the single-use rule of
    /// SqlHavingAttribute.
    /// </summary>
    public SqlOrHavingAttribute(string rawCondition) : base(rawCondition)
    {
    }

    /// <summary>
    /// Passes both parts unchanged to the SqlHavingAttribute constructor.
    /// </summary>
    public SqlOrHavingAttribute(string left, string right) : base(left, right)
    {
    }
}
