/*
 * Read-only view of the GROUP BY expressions collected so far.
 */
namespace RalmeLia.Data;

public interface ISqlGroupBy
{
    IReadOnlyList<string> GroupByExpressions { get; }
}
