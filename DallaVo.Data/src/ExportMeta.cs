namespace DallaVo.Data
{
    /// <summary>
    /// Export class mapping to DataWindow export.
    /// </summary>
    internal class ExportMeta : DwElement<IExportMeta>, IExportMeta
    {
        /// <summary>
        /// ExportMeta class constructor.
        /// </summary>
        public ExportMeta(IDwExpressionManager exprManager) : base(exprManager)
        {
            Xml = new ExportXmlMeta(exprManager);
            // Json has no public setter and is not copied by Clone; a clone gets a new empty Json
            // meta.
            Json = new ExportJsonMeta(exprManager);
        }

        /// <summary>
        /// Returns export file formats.
        /// </summary>
        public IExportXmlMeta Xml { get; set; }

        /// <summary>
        /// Returns export file formats.
        /// </summary>
        internal IExportJsonMeta Json { get; set; }

        internal override IExportMeta Clone(IDwExpressionManager exprManager)
        {
            // Only Xml is carried over; Json keeps the fresh instance from the constructor.
            var clone = new ExportMeta(exprManager)
            {
                Xml = DwClone.Clone(Xml, exprManager),
            };

            return clone;
        }
    }
}
