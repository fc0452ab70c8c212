/*
 * Declares secondary sort keys; each call returns itself, so any number of ThenBy calls can be
 * chained.
 */
namespace RalmeLia.Data;

public interface ISqlOrderThenBuilder : ISqlBuilder, ICloneable<ISqlBuilder>
{
    ISqlOrderThenBuilder ThenByAscending(params string[] orderExpressions);

    ISqlOrderThenBuilder ThenByDescending(params string[] orderExpressions);

    ISqlOrderThenBuilder ThenByRaw(string orderClause);

    /// <summary>
    /// Raw then-clause with an alias, mirroring OrderByRaw.
    /// </summary>
    ISqlOrderThenBuilder ThenByRaw(string orderClause, string alias);
}
