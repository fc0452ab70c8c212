/*
 * Records GROUP BY expressions and passes HAVING and ORDER BY calls to a SqlHavingBuilder that it
 * creates over the having and order clauses. GroupBy adds one GroupElement per call and returns
 * this builder. Every having and order method returns what the having builder returns, so further
 * chaining continues there rather than here.
 */
using System.Linq;

namespace RalmeLia.Data
{
    internal class SqlGroupBuilder : SqlBuilderComb, ISqlGroupBuilder
    {
        /// <summary>
        /// Group clause from the constructor. GroupBy only appends to it.
        /// </summary>
        private readonly SqlBuildClause _clause;
        private readonly ISqlHavingBuilder _having;

        public SqlGroupBuilder(ISqlBuilder builder, SqlBuildClause group, SqlBuildClause having, SqlBuildClause order)
            : base(builder)
        {
            // The having builder gets the having and order clauses. The group clause stays here.
            _having = new SqlHavingBuilder(builder, having, order);
            _clause = group;
        }

        /*
         * ISqlGroupBuilder
         */

        #region GroupBy

        public ISqlGroupBuilder GroupBy(params string[] groupExpressions)
        {
            // All expressions from one call go into a single GroupElement: GroupBy("a", "b") adds
            // one element holding both, while two separate calls add two elements.
            _clause.Add(new GroupElement(groupExpressions));
            return this;
        }

        public ISqlGroupBuilder GroupBy(string groupClause)
        {
            // A single string binds to this overload rather than the params one, as C# prefers the
            // non-expanded form. The text is wrapped in a one-element array, so the element has
            // the same shape either way.
            _clause.Add(new GroupElement(new string[] { groupClause }));
            return this;
        }

        #endregion GroupBy

        /*
         * ISqlHavingBuilder
         */

        #region Having

        public ISqlHavingAndOr Having(string left, ISqlParameter parameter)
        {
            // Returns the having builder's ISqlHavingAndOr, so later AndHaving or OrHaving calls
            // work on the same having clause.
            return _having.Having(left, parameter);
        }

        public ISqlHavingAndOr Having(string left, SqlBinaryOperator sqlOperator, ISqlParameter parameter)
        {
            return _having.Having(left, sqlOperator, parameter);
        }

        public ISqlHavingAndOr Having(string left, string right)
        {
            return _having.Having(left, right);
        }

        public ISqlHavingAndOr Having(string left, SqlBinaryOperator sqlOperator, string right)
        {
            return _having.Having(left, sqlOperator, right);
        }

        public ISqlHavingAndOr Having(string left, ISqlBuilder sqlBuilder)
        {
            return _having.Having(left, sqlBuilder);
        }

        public ISqlHavingAndOr Having(string left, SqlBinaryOperator sqlOperator, ISqlBuilder sqlBuilder)
        {
            return _having.Having(left, sqlOperator, sqlBuilder);
        }

        public ISqlHavingAndOr Having(ISqlHavingCondition condition)
        {
            return _having.Having(condition);
        }

        public ISqlHavingAndOr Having(ISqlHavingCondition condition, string alias)
        {
            return _having.Having(condition, alias);
        }

        public ISqlHavingAndOr HavingRaw(string havingClause, params ISqlParameter[] parameters)
        {
            return _having.HavingRaw(havingClause, parameters);
        }

        public ISqlHavingAndOr HavingRaw(string havingClause, string alias, params ISqlParameter[] parameters)
        {
            return _having.HavingRaw(havingClause, alias, parameters);
        }

        public ISqlHavingAndOr HavingValue(string left, object value)
        {
            return _having.HavingValue(left, value);
        }

        public ISqlHavingAndOr HavingValue(string left, SqlBinaryOperator sqlOperator, object value)
        {
            return _having.HavingValue(left, sqlOperator, value);
        }

        public ISqlHavingAndOr AsHaving()
        {
            // The cast to the concrete type holds because the constructor stores a
            // SqlHavingBuilder.
            return (SqlHavingBuilder)_having;
        }

        #endregion Having

        /*
         * ISqlOrderBuilder
         */

        #region OrderBy

        public ISqlOrderThenBuilder OrderByAscending(params string[] orderExpressions)
        {
            // The cast reaches the order methods of the having builder, which pass them on to its
            // SqlOrderBuilder.
            return ((ISqlOrderBuilder)_having).OrderByAscending(orderExpressions);
        }

        public ISqlOrderThenBuilder OrderByDescending(params string[] orderExpressions)
        {
            return ((ISqlOrderBuilder)_having).OrderByDescending(orderExpressions);
        }

        public ISqlOrderThenBuilder OrderByRaw(string orderClause)
        {
            return ((ISqlOrderBuilder)_having).OrderByRaw(orderClause);
        }

        public ISqlOrderThenBuilder OrderByRaw(string orderClause, string alias)
        {
            return ((ISqlOrderBuilder)_having).OrderByRaw(orderClause, alias);
        }

        public ISqlOrderThenBuilder AsOrderBy()
        {
            return _having.AsOrderBy();
        }

        #endregion OrderBy
    }
}
