/*
 * Narrows a data store's rows to those a ForQuery should run over, keeping its selector and
 * predicate alongside.
 */
using System;
using System.Linq.Expressions;
using System.Linq;

namespace DallaVo.Data;

public class ForQueryOptions
{
    private ForQueryOptions(IQueryable<IDwRow> source, Func<IDwRow, object> selector, Func<IDwRow, bool> predicate)
    {
        Source = source;
        Selector = selector;
        Predicate = predicate;
    }

    public IQueryable<IDwRow> Source { get; }

    public Func<IDwRow, object> Selector { get; }

    public Func<IDwRow, bool> Predicate { get; }
    /// <summary>
    /// The store must be a DataStoreBase or the cast throws. Rows are grouped by the Group key and
    /// only the group containing currentRow is kept; Distinct then drops rows the comparer calls
    /// equal, keeping the first of each.
    /// </summary>
    public static ForQueryOptions Create(IDataStoreBase dataStore, IDwRow currentRow, ForQuery forQuery)
    {
        IQueryable<IDwRow> rowsQueryable = ((DataStoreBase)dataStore).GetRowsQueryable();
        if (forQuery.Group is not null) //先做 Group，因為這需要原始資料進行比較
        {
            var group = rowsQueryable.PbGroupBy(forQuery.Group, x => x, null)
                .FirstOrDefault(x => x.Contains(currentRow))?.AsQueryable(); //確認該筆資料屬於哪個 Group

            //檢查所有的 ForEach 是否至少要有一個結果，否則要忽略後續項目包括 validate 與 expression for query
            rowsQueryable = group ?? rowsQueryable.Take(0); //若沒有 Group 則設為空
        }
        if (forQuery.Distinct is not null)
        {
            rowsQueryable = rowsQueryable.Distinct(forQuery.Distinct);
        }
        return new ForQueryOptions(rowsQueryable, forQuery.Selector, forQuery.Predicate);
    }
}
