namespace DallaVo.Data
{
    /// <summary>
    /// Abstract implementation for DataWindow metadata.
    /// </summary>
    public abstract class DwElement : IDw
    {
        /// <summary>
        /// Gets or sets name of metadata.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets to indicate whether a identity has been changed when resolving expressions.
        /// </summary>
        internal bool IsRenamed { get; set; }

        /// <summary>
        /// Gets or sets DataWindows expression provider.
        /// </summary>
        internal IDwExpressionManager ExprManager { get; set; }
    }

    /// <summary>
    /// Abstract base class of all data window elements.
    /// </summary>
    /// <typeparam name="TNode"></typeparam>
    public abstract class DwElement<TNode> : DwElement, IDw<TNode>
    {
        /// <summary>
        /// Returns a clone of data window element.
        /// </summary>
        /// <param name="exprManager"></param>
        /// <returns></returns>
        internal abstract TNode Clone(IDwExpressionManager exprManager);

        /// <summary>
        /// Every element keeps the expression manager of the meta that owns it; cloning passes a
        /// new manager so expressions resolve against the clone.
        /// </summary>
        internal DwElement(IDwExpressionManager exprManager) : base()
        {
            ExprManager = exprManager;
        }

        protected IExpressionable<TType> CreateExpression<TType>(string expression = "")
        {
            // Parent links the expression back to this element.
            return new Expressionable<TType>(expression, ExprManager, true) { Parent = this };
        }

        protected IExpressionable<string> CreateSortExpression()
        {
            // Sort expressions use their own type and start empty.
            return new DwSortExpression("", ExprManager);
        }
    }
}
