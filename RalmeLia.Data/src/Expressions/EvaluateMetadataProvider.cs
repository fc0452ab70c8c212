/*
 * Base for evaluation metadata sources. The generic TryGet casts the options to
 * EvaluateParserOptions and forwards to the typed abstract overload, so options of any other type
 * throw InvalidCastException.
 */
namespace RalmeLia.Expressions
{
    public abstract class EvaluateMetadataProvider : IMetadataProvider<EvaluateResult>
    {
        public abstract MetadataType Type { get; }

        public abstract string[]? SupportKinds { get; }

        public abstract bool TryGet(object key, EvaluateParserOptions options, out Metadata<EvaluateResult> metadata);

        public virtual bool TryGet(object key, ParserOptions<EvaluateResult> options, out Metadata<EvaluateResult> metadata)
        {
            return this.TryGet(key, (EvaluateParserOptions)options, out metadata);
        }
    }
}
