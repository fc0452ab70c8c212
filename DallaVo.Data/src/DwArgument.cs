/*
 * Describes one argument of an update method: its name, where its value comes from (source, column
 * or compute name, original-value flag, expression) and its parameter direction. The explicit
 * IDwReadOnlyArgument members expose the same data read-only, and Clone moves a copy onto another
 * expression manager.
 */
using System.Data;
using RalmeLia.Data;

namespace DallaVo.Data
{
    internal class DwArgument : DwElement<IDwArgument>, IDwArgument
    {
        #region Constructors

        /// <summary>
        /// Passes a null manager to the base. Expression starts null and is not created on demand,
        /// unlike DwColumn's validation expressions.
        /// </summary>
        public DwArgument() : this(null)
        {

        }

        public DwArgument(IDwExpressionManager exprManager) : base(exprManager)
        {
        }

        #endregion
        #region Properties

        public string Name { get; set; }

        public DwArgumentSource Source { get; set; }

        public string ColumnName { get; set; }

        public string ComputeName { get; set; }

        public bool UseOriginal { get; set; }

        public IExpressionable<object> Expression { get; set; }

        public ParameterDirection Direction { get; set; }
        #endregion
        #region Internal Methods

        /// <summary>
        /// Scalars are copied as they are. The expression goes through DwClone with the target
        /// manager, so the copy's expression belongs to that manager instead of being shared with
        /// this argument.
        /// </summary>
        internal override IDwArgument Clone(IDwExpressionManager exprManager)
        {
	        return new DwArgument(exprManager)
	        {
		        Name = this.Name,
		        Source = this.Source,
		        Direction = this.Direction,
		        ColumnName = this.ColumnName,
		        ComputeName = this.ComputeName,
		        UseOriginal = this.UseOriginal,
		        Expression = DwClone.Clone(this.Expression, exprManager)
	        };
        }

        #endregion
        #region IReadOnlyArgument<IExpressionable<object>> Members

        string IDwReadOnlyArgument.Name => this.Name;

        DwArgumentSource IDwReadOnlyArgument.Source => this.Source;

        string IDwReadOnlyArgument.ColumnName => this.ColumnName;

        string IDwReadOnlyArgument.ComputeName => this.ComputeName;

        bool IDwReadOnlyArgument.UseOriginal => this.UseOriginal;

        IReadOnlyExpressionable<object> IDwReadOnlyArgument.Expression => this.Expression;

        ParameterDirection IDwReadOnlyArgument.Direction => this.Direction;

        #endregion
    }
}
