/*
 * Pairs a query builder with the list of SQL parameters it uses.
 */
using System.Collections.Generic;

namespace RalmeLia.Data
{
    public interface IModelSqlBuilder
    {
        IReadOnlyList<ISqlParameter> GetSqlParameters();

        ISqlQueryBuilder SqlQueryBuilder { get; }
    }
}
