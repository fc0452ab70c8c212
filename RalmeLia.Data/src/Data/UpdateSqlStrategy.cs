/*
 * Chooses whether a change is saved as an UPDATE, or as a DELETE followed by an INSERT.
 */
namespace RalmeLia.Data
{
    public enum UpdateSqlStrategy
    {
        Update,
        DeleteThenInsert,
    }
}
