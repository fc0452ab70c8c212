/*
 * Pairs one sort key's options with its expression text, which is wrapped in a
 * DwSortItemExpression registered on the given manager when the item is built.
 */
namespace DallaVo.Data
{
    internal class DwSortItem
    {
        #region Constructors

        public DwSortItem(string expression, DwSortOptions options, IDwExpressionManager exprManager)
        {
            this.Options = options;
            this.DwExpression = new DwSortItemExpression(expression, exprManager);
        }

        #endregion

        #region Public Properties

        public DwSortOptions Options { get; }

        public DwSortItemExpression DwExpression { get; }

        #endregion
    }
}
