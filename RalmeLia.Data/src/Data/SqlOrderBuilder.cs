/*
 * Appends ORDER BY items to the clause it is given, one element per call, and returns itself so
 * more items can follow. The OrderBy and ThenBy methods differ only in the interface they belong
 * to. Both add to the same clause, so the elements are appended in the order of the calls.
 */
namespace RalmeLia.Data
{
    internal class SqlOrderBuilder : SqlBuilderComb, ISqlOrderBuilder, ISqlOrderThenBuilder
    {
        private readonly SqlBuildClause _clause;
        public SqlOrderBuilder(ISqlBuilder builder, SqlBuildClause clause) : base(builder)
        {
            _clause = clause;
        }

        #region ISqlOrderBuilder

        /// <summary>
        /// All expressions passed in one call share a single OrderElement and one direction; true
        /// marks ascending, and the paired Descending methods pass false.
        /// </summary>
        public ISqlOrderThenBuilder OrderByAscending(params string[] orderExpressions)
        {
            _clause.Add(new OrderElement(orderExpressions, true));
            return this;
        }

        public ISqlOrderThenBuilder OrderByDescending(params string[] orderExpressions)
        {
            _clause.Add(new OrderElement(orderExpressions, false));
            return this;
        }

        /// <summary>
        /// Raw text is stored in a RawElement as given, with an empty alias unless one is passed.
        /// </summary>
        public ISqlOrderThenBuilder OrderByRaw(string orderClause)
        {
            return OrderByRaw(orderClause, "");
        }

        public ISqlOrderThenBuilder OrderByRaw(string orderClause, string alias)
        {
            _clause.Add(new RawElement(orderClause, alias));
            return this;
        }

        #endregion

        #region ISqlOrderThenBuilder

        public ISqlOrderThenBuilder ThenByAscending(params string[] orderExpressions)
        {
            _clause.Add(new OrderElement(orderExpressions, true));
            return this;
        }

        public ISqlOrderThenBuilder ThenByDescending(params string[] orderExpressions)
        {
            _clause.Add(new OrderElement(orderExpressions, false));
            return this;
        }

        public ISqlOrderThenBuilder ThenByRaw(string orderClause)
        {
            return ThenByRaw(orderClause, "");
        }

        public ISqlOrderThenBuilder ThenByRaw(string orderClause, string alias)
        {
            _clause.Add(new RawElement(orderClause, alias));
            return this;
        }

        #endregion
    }
}
