/*
 * Describes the XML import node, holding a template name and reporting the ImportXml node type.
 */
namespace DallaVo.Data
{
    internal class ImportXmlMeta : DwElement<IImportXmlMeta>, IImportXmlMeta
    {
        public ImportXmlMeta(IDwExpressionManager exprManager) : base(exprManager)
        {

        }

        public string UseTemplate { get; set; }

        public DwNodeType Node => DwNodeType.ImportXml;

        /// <summary>
        /// The copy binds to the passed expression manager and carries over just the template name.
        /// </summary>
        internal override IImportXmlMeta Clone(IDwExpressionManager exprManager)
        {
            return new ImportXmlMeta(exprManager)
            {
                UseTemplate = UseTemplate,
            };
        }
    }
}
