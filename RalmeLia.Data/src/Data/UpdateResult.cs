/*
 * Totals of rows inserted, deleted and modified by one save, plus whether a save hook cancelled
 * it.
 */
namespace RalmeLia.Data;

/// <summary>
///     UpdateResult
/// </summary>
public class UpdateResult : IDbResult
{
    public int InsertedCount { get; set; }

    public int DeletedCount { get; set; }

    public int ModifiedCount { get; set; }

    public int AffectedCount => this.InsertedCount + this.DeletedCount + this.ModifiedCount;

    public bool Cancelled { get; set; }

    /// <summary>
    /// Mutates and returns left, so left + right changes left; Cancelled is not combined.
    /// </summary>
    public static UpdateResult operator +(UpdateResult left, UpdateResult right)
    {
        left.DeletedCount += right.DeletedCount;
        left.ModifiedCount += right.ModifiedCount;
        left.InsertedCount += right.InsertedCount;
        return left;
    }
}
