using System.Collections.Generic;

namespace DallaVo.Data
{
    /// <summary>
    /// ExportJson class mapping to return metadata from DataWindow Importing.
    /// </summary>
    internal class ExportJsonMeta : ExportItemMeta<IExportJsonMeta>, IExportJsonMeta
    {

        /// <summary>
        /// ExportMeta class constructor.
        /// </summary>
        public ExportJsonMeta(IDwExpressionManager exprManager) : base(exprManager)
        {
            // Replaces the base's case-insensitive dictionary, so template name lookups here are
            // case-sensitive.
            this.Templates = new Dictionary<string, string>();
        }

        internal override IExportJsonMeta Clone(IDwExpressionManager exprManager)
        {
            // The new node is bound to the given manager, then gets this node's template settings.
            return Clone(new ExportJsonMeta(exprManager));
        }
    }
}
