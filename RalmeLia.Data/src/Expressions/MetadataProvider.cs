/*
 * Base for metadata providers that each answer for one MetadataType; by default they serve only
 * the "Default" kind.
 */
namespace RalmeLia.Expressions;

internal abstract class MetadataProvider<T> : IMetadataProvider<T>
{
    public virtual string[] SupportKinds { get => ["Default"]; }
    public abstract MetadataType Type { get; }

    public abstract bool TryGet(object key, ParserOptions<T> options, out Metadata<T> metadata);
}
