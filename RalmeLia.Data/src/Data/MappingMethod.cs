/*
 * Lists how data is matched: by index, by column index or by key.
 */
namespace RalmeLia.Data
{
    public enum MappingMethod
    {
        Index,
        ColumnIndex,
        Key,
    }
}
