/*
 * Declares the first ORDER BY call; each call returns the then-builder for secondary sort keys.
 */
namespace RalmeLia.Data;

public interface ISqlOrderBuilder : ISqlBuilder, ICloneable<ISqlBuilder>
{
    ISqlOrderThenBuilder OrderByAscending(params string[] orderExpressions);

    ISqlOrderThenBuilder OrderByDescending(params string[] orderExpressions);

    ISqlOrderThenBuilder OrderByRaw(string orderClause);

    /// <summary>
    /// The alias overload names the raw order clause.
    /// </summary>
    ISqlOrderThenBuilder OrderByRaw(string orderClause, string alias);
}
