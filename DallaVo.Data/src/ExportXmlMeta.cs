using System.Collections.Generic;

namespace DallaVo.Data
{
    /// <summary>
    /// ExportXml class mapping to return metadata from DataWindow Importing.
    /// </summary>
    internal class ExportXmlMeta : ExportItemMeta<IExportXmlMeta>, IExportXmlMeta
    {
        /// <summary>
        /// ExportMeta class constructor.
        /// </summary>
        public ExportXmlMeta(IDwExpressionManager exprManager) : base(exprManager)
        {
            // Replaces the base's case-insensitive dictionary, so template name lookups here are
            // case-sensitive.
            this.Templates = new Dictionary<string, string>();
        }

        /// <summary>
        /// Gets the DwNode type.
        /// </summary>
        public DwNodeType Node => DwNodeType.ExportXml;

        internal override IExportXmlMeta Clone(IDwExpressionManager exprManager)
        {
            // The new node is bound to the clone's manager, then gets this node's template name
            // and a copy of its templates.
            return Clone(new ExportXmlMeta(exprManager));
        }
    }
}
