/*
 * Read-only list of the ORDER BY expressions gathered so far.
 */
namespace RalmeLia.Data;

public interface ISqlOrderBy
{
    IReadOnlyList<string> OrderByExpressions { get; }
}
