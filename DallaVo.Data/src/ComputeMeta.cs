
namespace DallaVo.Data
{
    /// <summary>
    /// Compute Meta Class
    /// </summary>
    public class ComputeMeta : DwElement<IComputeMeta>, IComputeMeta, IReadOnlyDwoElement
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ComputeMeta"/> class.
        /// </summary>
        public ComputeMeta():base(new DwExpressionManager(null))
        {
        }

        /// <summary>
        /// Gets or sets Format
        /// </summary>
        public IExpressionable<string> Format 
        { 
            // Created lazily as an empty expression, so reading Format never returns null.
            get
            {
                if (this._format == null) this._format = this.CreateExpression<string>(string.Empty);
                return _format;
            }
            set 
            {
                _format = value;
            }
        }

        /// <summary>
        /// Gets or sets Expression
        /// </summary>
        public IExpressionable<object> Expression 
        { 
            // Same lazy creation as Format, so Clone can always call Clone on both.
            get
            {
                if (_expression == null) this._expression = this.CreateExpression<object>(string.Empty);
				return _expression;
			}
            set 
            {
                _expression = value;
            }
        }

        /// <summary>
        /// Gets Compute node
        /// </summary>
        public DwNodeType Node => DwNodeType.Compute;

        /// <summary>
        /// Clone This Item
        /// </summary>
        /// <returns>IComputeMeta</returns>
        internal override IComputeMeta Clone(IDwExpressionManager exprManager)
        {
            // ExprManager is set before Format and Expression are read, so an expression created
            // lazily during the copy uses the new manager.
            return new ComputeMeta()
            {
                Name = Name,
                ExprManager = exprManager,
                Format = Format.Clone(exprManager),
                Expression = Expression.Clone(exprManager)                
            };
        }

        private IExpressionable<string> _format;
        private IExpressionable<object> _expression;
    }
}
