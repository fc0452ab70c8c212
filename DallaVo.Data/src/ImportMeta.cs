/*
 * Holds import settings made of an XML section, which is built with the same expression manager as
 * the import node.
 */
namespace DallaVo.Data
{
    internal class ImportMeta : DwElement<IImportMeta>, IImportMeta
    {
        public ImportMeta(IDwExpressionManager exprManager) : base(exprManager)
        {
            Xml = new ImportXmlMeta(exprManager);
        }

        public IImportXmlMeta Xml { get; set; }

        /// <summary>
        /// A null Xml stays null in the copy instead of being cloned.
        /// </summary>
        internal override IImportMeta Clone(IDwExpressionManager exprManager)
        {
            return new ImportMeta(exprManager)
            {
                Xml = Xml?.Clone(exprManager),
            };
        }
    }
}
