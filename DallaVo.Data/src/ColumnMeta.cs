using RalmeLia.Data;

namespace DallaVo.Data
{
    /// <summary>
    /// Column Meta class
    /// </summary>
    public class ColumnMeta : DwElement<IColumnMeta>, IColumnMeta, IReadOnlyDwoElement
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ColumnMeta"/> class.
        /// </summary>
        /// <param name="id">id item</param>
        public ColumnMeta(short id) : base(new DwExpressionManager(null))
        {
            // Each instance owns its own expression manager, and the drop-down and edit settings
            // are created against it.
            ID = id;
            Dddw = new DwDddw(ExprManager);
            Edit = new DwEdit(ExprManager);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ColumnMeta"/> class.
        /// </summary>
        /// <param name="id">id item</param>
        /// <param name="propertyBuilder">model property builder</param>
        internal ColumnMeta(short id, IDwModelPropertyBuilder propertyBuilder) : base(new DwExpressionManager(null))
        {
            ID = id;
            Dddw = new DwDddw(ExprManager);
            Edit = new DwEdit(ExprManager, propertyBuilder);
        }

        /// <summary>
        /// Gets or sets ID
        /// </summary>
        public short ID { get; set; }

        /// <summary>
        /// Gets or sets DwDddw
        /// </summary>
        public IDwDddw Dddw { get; set; }

        /// <summary>
        /// Gets or sets DwEdit
        /// </summary>
        public IDwEdit Edit { get; set; }

        /// <summary>
        /// Gets node name
        /// </summary>
        public DwNodeType Node => DwNodeType.Column;

        /// <summary>
        /// Clone This Item
        /// </summary>
        /// <returns>IColumnMeta</returns>
        internal override IColumnMeta Clone(IDwExpressionManager exprManager)
        {
            // The new instance first builds its own manager and sub-nodes; the given manager then
            // replaces it and the sub-nodes are replaced with clones bound to that manager.
            return new ColumnMeta(this.ID)
            {
                ExprManager = exprManager,
                Dddw = Dddw.Clone(exprManager),
                Edit = Edit.Clone(exprManager),
                Name = Name
            };
        }
    }
}
