/*
 * A sort-key expression whose whole text is kept as the expression and never split into a value
 * part.
 */
namespace DallaVo.Data
{
    internal class DwSortItemExpression : Expressionable<string>
    {
        #region Constructors

        public DwSortItemExpression(string expression, IDwExpressionManager exprManager) : base(expression, exprManager, true)
        {
            this.Expression = expression;
        }

        #endregion
    }
}
