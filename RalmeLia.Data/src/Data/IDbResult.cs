/*
 * Inserted, deleted, modified and affected row counts, plus a cancellation flag.
 */
namespace RalmeLia.Data;

public interface IDbResult
{
    int InsertedCount { get; }

    int DeletedCount { get; }

    int ModifiedCount { get; }

    int AffectedCount { get; }

    bool Cancelled { get; }
}
