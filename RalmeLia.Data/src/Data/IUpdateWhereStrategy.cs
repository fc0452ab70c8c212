/*
 * Exposes an UpdateWhereStrategy: key columns, keys plus concurrency-check columns, or keys plus
 * modified columns.
 */
namespace RalmeLia.Data
{
    public interface IUpdateWhereStrategy
    {
        UpdateWhereStrategy UpdateWhereStrategy { get; }
    }
}
