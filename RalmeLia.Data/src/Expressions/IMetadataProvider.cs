/*
 * Supplies metadata of one MetadataType for the source kinds it lists, found by key through
 * TryGet.
 */
namespace RalmeLia.Expressions
{
    public interface IMetadataProvider<T>
    {
        MetadataType Type { get; }

        string[] SupportKinds { get; }

        bool TryGet(object key, ParserOptions<T> options, out Metadata<T> metadata);
    }
}
