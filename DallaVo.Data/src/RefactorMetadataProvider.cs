/*
 * Base for metadata lookups over refactor nodes. It advertises the single kind "Dw" and narrows
 * the generic options to RefactorParserOptions before calling the subclass lookup.
 */
using System;
using RalmeLia.Expressions;

namespace DallaVo.Data
{
    internal abstract class RefactorMetadataProvider : IMetadataProvider<RefactorNode>
    {
        public abstract MetadataType Type { get; }
        public string[] SupportKinds => new[] { "Dw" };

        public bool TryGet(object key, ParserOptions<RefactorNode> options, out Metadata<RefactorNode> metadata)
        {
            // The cast throws InvalidCastException for any other options type.
            return TryGet(key, (RefactorParserOptions)options, out metadata);
        }

        public abstract bool TryGet(object key, RefactorParserOptions options, out Metadata<RefactorNode> metadata);
    }
}
