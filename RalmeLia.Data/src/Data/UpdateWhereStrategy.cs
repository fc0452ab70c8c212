/*
 * Which columns go in an update's WHERE clause: keys, keys with concurrency-check columns, or keys
 * with modified columns.
 */
namespace RalmeLia.Data
{
    public enum UpdateWhereStrategy
    {
        KeyColumns,
        KeyAndConcurrencyCheckColumns,
        KeyAndModifiedColumns
    }
}
