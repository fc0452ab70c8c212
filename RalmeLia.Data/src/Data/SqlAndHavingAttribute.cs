using System;

namespace RalmeLia.Data;

/// <summary>
/// Represents an SQL "AND" condition that filters rows returned by a GROUP BY.
/// </summary>
/// <remarks>This attribute is used to specify additional filtering criteria for grouped data. Multiple instances
/// of this attribute can be applied to a type to combine several conditions with the "AND" operator.</remarks>
[AttributeUsage(AttributeTargets.Struct | AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
public class SqlAndHavingAttribute : SqlHavingAttribute
{
    /// <summary>
    /// AttributeUsage here allows several instances per type, unlike the single-use
    /// SqlHavingAttribute it derives from.
    /// </summary>
    public SqlAndHavingAttribute(string rawCondition) : base(rawCondition)
    {
    }

    /// <summary>
    /// Passes both parts unchanged to the SqlHavingAttribute constructor.
    /// </summary>
    public SqlAndHavingAttribute(string left, string right) : base(left, right)
    {
    }
}
