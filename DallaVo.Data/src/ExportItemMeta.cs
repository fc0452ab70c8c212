using System;
using System.Collections.Generic;
using System.Linq;

namespace DallaVo.Data
{
    /// <summary>
    /// Represents default implementation of export item meta.
    /// </summary>
    /// <typeparam name="TNode"></typeparam>
    internal abstract class ExportItemMeta<TNode> : DwElement<TNode>, IExportItemMeta<TNode> where TNode : IDw<TNode>, IDwo
    {
        public ExportItemMeta(IDwExpressionManager exprManager) : base(exprManager)
        {
            // Template names are looked up without case here, but derived constructors replace
            // this with a case-sensitive dictionary.
            Templates = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Gets or sets the template name that use.
        /// </summary>
        public string UseTemplate { get; set; }

        /// <summary>
        /// Gets or sets template names that are supported.
        /// </summary>
        public IDictionary<string, string> Templates { get; set; }

        public T Clone<T>(T node) where T : ExportItemMeta<TNode>
        {
            node.UseTemplate = UseTemplate;
            // The copy is a new dictionary so editing the clone's templates leaves the source
            // untouched; the copy compares keys with default case sensitivity.
            node.Templates = Templates.ToDictionary(m => m.Key, m => m.Value);
            return node;
        }
    }
}
