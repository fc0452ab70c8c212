/*
 * Base for expression-tree metadata providers: subclasses implement the typed lookup, and the
 * interface lookup casts its options to the compile options type, so any other non-null options
 * type throws InvalidCastException.
 */
using System.Linq.Expressions;

namespace RalmeLia.Expressions
{
    public abstract class CompileMetadataProvider
        : IMetadataProvider<Expression>
    {
        public abstract MetadataType Type { get; }
        public abstract string[] SupportKinds { get; }

        public abstract bool TryGet(object key, CompileParserOptions options, out Metadata<Expression> metadata);

        public virtual bool TryGet(object key, ParserOptions<Expression> options, out Metadata<Expression> metadata)
        {
            return TryGet(key, (CompileParserOptions)options, out metadata);
        }
    }
}
