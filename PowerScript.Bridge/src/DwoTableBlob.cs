/*
 * Models a table blob object described by table, key clause, template, OLE class, client name and
 * height expressions, plus an ID, file type, tab position and flags. It serves two views. The
 * read-only table blob interface returns the expression objects themselves, while the
 * ITableBlobMeta members return only the current Value strings and leave the column empty. No
 * constructor creates any of the expressions, so they stay null until they are assigned.
 */
using DallaVo.Data;
using RalmeLia.Data;

namespace PowerScript.Bridge
{
    internal class DwoTableBlob : DwoBase<IDwoTableBlob>, IDwoTableBlob
    {
        public DwoTableBlob(string syntax) : base(syntax)
        {
        }

        internal DwoTableBlob(IDwExpressionManager exprManager) : base(exprManager)
        {
        }

        /// <summary>
        /// Nothing is initialised here either; Clone's initializer assigns every property.
        /// </summary>
        internal DwoTableBlob(DwoBase<IDwoTableBlob> property, IDwExpressionManager exprManager) : base(property, exprManager)
        {
        }
        public override DwNodeType Node => DwNodeType.TableBlob;
        public IExpressionable<string> ClientName { get; set; }
        public IExpressionable<int> Height { get; set; }
        public short ID { get; set; }
        public IExpressionable<string> KeyClause { get; set; }
        public IExpressionable<string> OLEClass { get; set; }
        public IExpressionable<string> Template { get; set; }
        public bool FocusRectangle { get; set; }
        /// <summary>
        /// An enum copied by value in Clone, unlike the expression members.
        /// </summary>
        public DwFileType FileType { get; set; }
        public short TabSequence { get; set; }
        public bool HeightAutoSize { get; set; }
        public IExpressionable<string> Table { get; set; }
        IReadOnlyExpressionable<string> IDwoReadOnlyTableBlob.ClientName => ClientName;
        IReadOnlyExpressionable<int> IDwoReadOnlyTableBlob.Height => Height;
        short IDwoReadOnlyTableBlob.ID => ID;
        IReadOnlyExpressionable<string> IDwoReadOnlyTableBlob.KeyClause => KeyClause;
        IReadOnlyExpressionable<string> IDwoReadOnlyTableBlob.OLEClass => OLEClass;
        IReadOnlyExpressionable<string> IDwoReadOnlyTableBlob.Template => Template;
        bool IDwoReadOnlyTableBlob.FocusRectangle => FocusRectangle;
        DwFileType IDwoReadOnlyTableBlob.FileType => FileType;
        short IDwoReadOnlyTableBlob.TabSequence => TabSequence;
        bool IDwoReadOnlyTableBlob.HeightAutoSize => HeightAutoSize;
        IReadOnlyExpressionable<string> IDwoReadOnlyTableBlob.Table => Table;
        internal override IDwoTableBlob Clone(IDwExpressionManager exprManager)
        {
            // ClientName, Height, KeyClause, OLEClass, Template and Table are cloned onto
            // exprManager, so all six must be set. ID, FileType, TabSequence and both flags are
            // assigned directly.
            return new DwoTableBlob(this,exprManager)
            {
                ClientName = this.ClientName.Clone(exprManager),
                Height = this.Height.Clone(exprManager),
                ID = this.ID,
                KeyClause = this.KeyClause.Clone(exprManager),
                OLEClass = this.OLEClass.Clone(exprManager),
                Template = this.Template.Clone(exprManager),
                FocusRectangle = this.FocusRectangle,
                FileType = this.FileType,
                TabSequence = this.TabSequence,
                HeightAutoSize = this.HeightAutoSize,
                Table = this.Table.Clone(exprManager)
            };
        }

        /// <summary>
        /// Reads Table.Value at call time, so it fails with NullReferenceException while Table is
        /// still unset.
        /// </summary>
        string ITableBlobMeta.Table => Table.Value;

        /// <summary>
        /// The meta view carries no column and reports string.Empty rather than null.
        /// </summary>
        string ITableBlobMeta.Column => string.Empty;

        /// <summary>
        /// Like Table, this returns the key clause expression's current value and requires
        /// KeyClause to be set.
        /// </summary>
        string ITableBlobMeta.KeyClause => KeyClause.Value;
    }
}
