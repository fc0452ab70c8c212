using System;

namespace RalmeLia.Data;

/// <summary>
/// Specifies an additional SQL "AND" where condition to be included when filtering query results.
/// </summary>
/// <remarks>Apply this attribute to a class or struct to add customized filtering logic to the generated SQL
/// queries. Multiple instances of this attribute can be used on a type to combine several conditions using the "AND"
/// operator in addition to those provided by other attribute types, such as SqlOrWhereAttribute.</remarks>
[AttributeUsage(AttributeTargets.Struct | AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
public class SqlAndWhereAttribute : SqlWhereAttribute
{
    /// <summary>
    /// Several instances may sit on one type, and derived types receive them because Inherited is
    /// true.
    /// </summary>
    public SqlAndWhereAttribute(string rawCondition) : base(rawCondition)
    {
    }

    /// <summary>
    /// Same condition given as a left and right part, forwarded unchanged to SqlWhereAttribute.
    /// </summary>
    public SqlAndWhereAttribute(string left, string right) : base(left, right)
    {
    }
}
