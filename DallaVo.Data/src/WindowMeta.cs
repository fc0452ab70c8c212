/*
 * Metadata for a DataWindow node that groups a table definition with export and import settings
 * under one expression manager. The constructor takes the processing style, name and model builder
 * from the supplied model metadata when it has them, and Clone rebuilds the whole tree against a
 * new expression manager.
 */
using RalmeLia.Data;

namespace DallaVo.Data
{
    internal class WindowMeta : DwElement<IWindowMeta>, IWindowMeta
    {
        private readonly RalmeLia.Data.IModelMeta _modelMeta;

        #region Constructors

        public WindowMeta(IDwExpressionManager exprManager)
            : this(exprManager, null)
        {

        }

        public WindowMeta(IDwExpressionManager exprManager, RalmeLia.Data.IModelMeta modelMeta)
            : base(exprManager)
        {
            this._modelMeta = modelMeta;
            var modelBuilder = default(IDwModelBuilder);
            // A DwModelMeta supplies the processing style, name and model builder, and a
            // DwDynamicModelMeta supplies only the builder. Anything else, including null, leaves
            // the table without a model builder.
            if (this._modelMeta is DwModelMeta dwModelMeta)
            {
                this.Processing = dwModelMeta.Processing;
                this.Name = dwModelMeta.DataObjectName;
                modelBuilder = dwModelMeta.ModelBuilder;
            }
            else if (this._modelMeta is DwDynamicModelMeta dynamicModelMeta)
            {
                modelBuilder = dynamicModelMeta.ModelBuilder;
            }

            this.Table = new TableMeta(exprManager, modelBuilder);
            this.Export = new ExportMeta(exprManager);
            this.Import = new ImportMeta(exprManager);
        }

        #endregion

        #region IModelMeta Members

        public IDwTable Table { get; set; }

        #endregion

        #region IReadOnlyDwoElement Members

        public DwStyle Processing { get; set; }

        public DwNodeType Node
        {
            get { return DwNodeType.DataWindow; }
        }

        #endregion

        #region IExportImportMeta Members

        public IExportMeta Export { get; set; }

        public IImportMeta Import { get; set; }

        #endregion

        #region IDwoElement<WindowMeta> Members

        internal override IWindowMeta Clone(IDwExpressionManager exprManager)
        {
            // The constructor already creates fresh Table, Export and Import parts and sets Name
            // from the same model metadata. The initializer then replaces these parts with clones,
            // and a null Export or Import stays null.
            var result = new WindowMeta(exprManager, this._modelMeta)
            {
                Table = (ITableMeta) DwClone.Clone(this.Table, exprManager),
                Processing = this.Processing,
                Export = this.Export == null ? null : DwClone.Clone(this.Export, exprManager),
                Import = this.Import == null ? null : DwClone.Clone(this.Import, exprManager)
            };
            return result;
        }
        #endregion
    }
}
