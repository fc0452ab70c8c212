/*
 * Embedded property filled from raw SQL text, on top of the shared parameter value.
 */
namespace RalmeLia.Data
{
    public interface ISqlEmbedded : IEmbedded
    {
        string RawSql { get; }
    }
}
