/*
 * Collects the FROM part of a query and forwards every later clause to a companion join builder.
 * The constructor receives six clause containers. It keeps the FROM one and hands the other five
 * to a new SqlJoinBuilder. From then on, all join, where, group, having and order calls made here
 * run on that object. Each From overload ends in AddFrom, which appends a TableElement to the FROM
 * clause and returns this builder for chaining. The clause objects come from the caller, so
 * whatever is added lands in the containers the caller holds.
 */
using System;
using System.Linq;

namespace RalmeLia.Data
{
    internal class SqlFromBuilder : SqlBuilderComb, ISqlFromBuilder
    {
        /// <summary>
        /// FROM clause container given to the constructor. This class adds TableElement entries to
        /// it, plus the parameters of subqueries used as tables.
        /// </summary>
        protected SqlBuildClause _clause;
        /// <summary>
        /// Receives every join, where, group, having and order call. The constructor stores a
        /// SqlJoinBuilder here, and AsJoin relies on that when it casts back to the concrete type.
        /// </summary>
        protected ISqlJoinBuilder _join;

        /// <summary>
        /// The 'from' clause stays in this object. 'join', 'where', 'group', 'having' and 'order'
        /// go straight to the SqlJoinBuilder, which is built over the same ISqlBuilder.
        /// </summary>
        public SqlFromBuilder(ISqlBuilder builder, SqlBuildClause from, SqlBuildClause join, SqlBuildClause where, SqlBuildClause group, SqlBuildClause having, SqlBuildClause order)
            : base(builder)
        {
            _clause = from;
            _join = new SqlJoinBuilder(builder, join, where, group, having, order);
        }

        /// <summary>
        /// True once any TableElement is in the FROM clause. AddFrom reads it before appending, so
        /// it reflects only the tables added by earlier calls.
        /// </summary>
        public bool HasTable => _clause.Has<TableElement>();

        private ISqlFromBuilder AddFrom(TableElement element)
        {
            // The first table sees HasTable false and is not marked cross; every later one is
            // marked. For From("a").From("b"), a gets IsCross false and b gets true. The flag must
            // be set before Add, because afterwards HasTable would always be true.
            element.IsCross = HasTable;
            _clause.Add(element);
            return this;
        }

        public ISqlFromBuilder From(string table)
        {
            // The null alias, and then a null schema, flow through the longer overloads into the
            // TableElement constructor.
            return From(table, null);
        }

        public ISqlFromBuilder From(string table, string alias)
        {
            return From(table, alias, null);
        }

        public ISqlFromBuilder From(string table, string alias, string schema)
        {
            // TableElement takes schema first, then table, then alias, which is a different order
            // from this method's parameters.
            return AddFrom(new TableElement(schema, table, alias));
        }

        public ISqlFromBuilder From(ISqlBuilder sqlBuilder, string alias)
        {
            // The cast to the concrete SqlBuilderBase is needed to reach Statement. Any other
            // ISqlBuilder implementation makes it throw InvalidCastException.
            SqlBuilderBase builder = (SqlBuilderBase)sqlBuilder;
            // The subquery's statement parameters are registered with this FROM clause. The
            // element itself receives the subquery's statement together with the alias.
            _clause.AddParameters(builder.Statement.Parameters);
            return AddFrom(new TableElement(builder.Statement, alias));
        }

        public ISqlFromBuilder FromRaw(string fromClause)
        {
            // Passes an empty alias, not null.
            return FromRaw(fromClause, "");
        }

        public ISqlFromBuilder FromRaw(string fromClause, string builderAlias)
        {
            // Raw text becomes its own TableElement, so the cross flag applies to it too: a raw
            // clause added after any table gets IsCross true.
            return AddFrom(new TableElement(fromClause, builderAlias));
        }

        public string GetTableAlias(string tableName)
        {
            // Matches the element's Table by exact, case-sensitive string.Equals. tableName must
            // not be null, because Equals is called on it. When nothing matches, the method
            // returns null instead of throwing.
            if (_clause.TryGet<TableElement>(m => tableName.Equals(m.Table), out TableElement element))
            {
                return element.Alias;
            }

            return null;
        }

        /*
         * As Join
         */
        public ISqlJoinOnAndOr AsJoin()
        {
            // Casts back to the concrete SqlJoinBuilder to hand it out as ISqlJoinOnAndOr. The
            // cast holds because the constructor stores a SqlJoinBuilder in _join.
            return (SqlJoinBuilder)_join;
        }

        /*
         * ISqlJoinBuilder
         */

        #region Join

        public ISqlJoinOnBuilder Join(string table)
        {
            // This overload and every join overload below it pass their arguments to _join
            // unchanged and return its ISqlJoinOnBuilder. Chained calls therefore continue on the
            // join builder, not on this object.
            return _join.Join(table);
        }

        public ISqlJoinOnBuilder Join(string table, string alias)
        {
            return _join.Join(table, alias);
        }

        public ISqlJoinOnBuilder Join(string table, string alias, string schema)
        {
            return _join.Join(table, alias, schema);
        }

        public ISqlJoinOnBuilder JoinRaw(string joinClause)
        {
            return _join.JoinRaw(joinClause);
        }

        public ISqlJoinOnBuilder Join(ISqlBuilder sqlBuilder, string alias)
        {
            return _join.Join(sqlBuilder, alias);
        }

        public ISqlJoinOnBuilder InnerJoin(string table)
        {
            return _join.InnerJoin(table);
        }

        public ISqlJoinOnBuilder InnerJoin(string table, string alias)
        {
            return _join.InnerJoin(table, alias);
        }

        public ISqlJoinOnBuilder InnerJoin(string table, string alias, string schema)
        {
            return _join.InnerJoin(table, alias, schema);
        }

        public ISqlJoinOnBuilder InnerJoinRaw(string joinClause)
        {
            return _join.InnerJoinRaw(joinClause);
        }

        public ISqlJoinOnBuilder InnerJoin(ISqlBuilder sqlBuilder, string alias)
        {
            return _join.InnerJoin(sqlBuilder, alias);
        }

        public ISqlJoinOnBuilder LeftJoin(string table)
        {
            return _join.LeftJoin(table);
        }

        public ISqlJoinOnBuilder LeftJoin(string table, string alias)
        {
            return _join.LeftJoin(table, alias);
        }

        public ISqlJoinOnBuilder LeftJoin(string table, string alias, string schema)
        {
            return _join.LeftJoin(table, alias, schema);
        }

        public ISqlJoinOnBuilder LeftJoinRaw(string joinClause)
        {
            return _join.LeftJoinRaw(joinClause);
        }

        public ISqlJoinOnBuilder LeftJoin(ISqlBuilder sqlBuilder, string alias)
        {
            return _join.LeftJoin(sqlBuilder, alias);
        }

        public ISqlJoinOnBuilder RightJoin(string table)
        {
            return _join.RightJoin(table);
        }

        public ISqlJoinOnBuilder RightJoin(string table, string alias)
        {
            return _join.RightJoin(table, alias);
        }

        public ISqlJoinOnBuilder RightJoin(string table, string alias, string schema)
        {
            return _join.RightJoin(table, alias, schema);
        }

        public ISqlJoinOnBuilder RightJoinRaw(string joinClause)
        {
            return _join.RightJoinRaw(joinClause);
        }

        public ISqlJoinOnBuilder RightJoin(ISqlBuilder sqlBuilder, string alias)
        {
            return _join.RightJoin(sqlBuilder, alias);
        }

        public ISqlJoinOnBuilder FullJoin(string table)
        {
            return _join.FullJoin(table);
        }

        public ISqlJoinOnBuilder FullJoin(string table, string alias)
        {
            return _join.FullJoin(table, alias);
        }

        public ISqlJoinOnBuilder FullJoin(string table, string alias, string schema)
        {
            return _join.FullJoin(table, alias, schema);
        }

        public ISqlJoinOnBuilder FullJoinRaw(string joinClause)
        {
            return _join.FullJoinRaw(joinClause);
        }

        public ISqlJoinOnBuilder FullJoin(ISqlBuilder sqlBuilder, string alias)
        {
            return _join.FullJoin(sqlBuilder, alias);
        }

        public SqlJoinType? GetJoinType(string tableName)
        {
            // Delegated lookup with a nullable result, so callers must handle null.
            return _join.GetJoinType(tableName);
        }

        public ISqlJoinOnBuilder JoinRaw(string joinClause, string builderAlias)
        {
            return _join.JoinRaw(joinClause, builderAlias);
        }

        public ISqlJoinOnBuilder InnerJoinRaw(string joinClause, string builderAlias)
        {
            return _join.InnerJoinRaw(joinClause, builderAlias);
        }

        public ISqlJoinOnBuilder LeftJoinRaw(string joinClause, string builderAlias)
        {
            return _join.LeftJoinRaw(joinClause, builderAlias);
        }

        public ISqlJoinOnBuilder RightJoinRaw(string joinClause, string builderAlias)
        {
            return _join.RightJoinRaw(joinClause, builderAlias);
        }

        public ISqlJoinOnBuilder FullJoinRaw(string joinClause, string builderAlias)
        {
            return _join.FullJoinRaw(joinClause, builderAlias);
        }

        #endregion Join

        /// <summary>
        /// HasWhere, HasJoin and HasOn all report the join builder's state. This class keeps no
        /// where, join or on data of its own.
        /// </summary>
        public bool HasWhere => _join.HasWhere;

        /*
         * ISqlWhereBuilder
         */

        #region Where

        public bool HasJoin => _join.HasJoin;

        public bool HasOn => _join.HasOn;

        public ISqlWhereAndOr Where(string left, ISqlParameter parameter)
        {
            // The cast picks the ISqlWhereBuilder member on the join builder. It throws
            // InvalidCastException if the object in _join does not implement that interface. The
            // same holds for every cast Where, WhereRaw and WhereValue call below.
            return ((ISqlWhereBuilder)_join).Where(left, parameter);
        }

        public ISqlWhereAndOr Where(string left, SqlBinaryOperator sqlOperator, ISqlParameter parameter)
        {
            return ((ISqlWhereBuilder)_join).Where(left, sqlOperator, parameter);
        }

        public ISqlWhereAndOr Where(string left, string right)
        {
            return ((ISqlWhereBuilder)_join).Where(left, right);
        }

        public ISqlWhereAndOr Where(string left, SqlBinaryOperator sqlOperator, string right)
        {
            return ((ISqlWhereBuilder)_join).Where(left, sqlOperator, right);
        }

        public ISqlWhereAndOr Where(string left, ISqlBuilder sqlBuilder)
        {
            return ((ISqlWhereBuilder)_join).Where(left, sqlBuilder);
        }

        public ISqlWhereAndOr Where(string left, SqlBinaryOperator sqlOperator, ISqlBuilder sqlBuilder)
        {
            return ((ISqlWhereBuilder)_join).Where(left, sqlOperator, sqlBuilder);
        }

        public ISqlWhereAndOr Where(ISqlWhereCondition condition)
        {
            return ((ISqlWhereBuilder)_join).Where(condition);
        }

        public ISqlWhereAndOr WhereRaw(string whereClause, params ISqlParameter[] parameters)
        {
            return ((ISqlWhereBuilder)_join).WhereRaw(whereClause, parameters);
        }

        public ISqlWhereAndOr WhereValue(string left, object value)
        {
            return ((ISqlWhereBuilder)_join).WhereValue(left, value);
        }

        public ISqlWhereAndOr WhereValue(string left, SqlBinaryOperator sqlOperator, object value)
        {
            return ((ISqlWhereBuilder)_join).WhereValue(left, sqlOperator, value);
        }

        public ISqlWhereAndOr Where(ISqlWhereCondition condition, string whereName)
        {
            // The name is passed on unchanged. RemoveWhere(string) below takes a name of the same
            // kind.
            return ((ISqlWhereBuilder)_join).Where(condition, whereName);
        }

        public ISqlWhereAndOr WhereRaw(string whereClause, string whereName, params ISqlParameter[] parameters)
        {
            return ((ISqlWhereBuilder)_join).WhereRaw(whereClause, whereName, parameters);
        }

        #endregion Where

        /*
         * Where
         */

        #region Where

        public ISqlWhereAndOr AsWhere()
        {
            // Unlike the Where overloads, AsWhere and the null and exists helpers are called on
            // _join without a cast.
            return _join.AsWhere();
        }

        public ISqlWhereAndOr WhereIsNull(string left)
        {
            return _join.WhereIsNull(left);
        }

        public ISqlWhereAndOr WhereIsNotNull(string left)
        {
            return _join.WhereIsNotNull(left);
        }

        public ISqlWhereAndOr WhereExists(ISqlBuilder sqlBuilder)
        {
            return _join.WhereExists(sqlBuilder);
        }

        public ISqlWhereAndOr WhereNotExists(ISqlBuilder sqlBuilder)
        {
            return _join.WhereNotExists(sqlBuilder);
        }

        public bool RemoveWhere()
        {
            // The bool comes straight from the join builder's removal.
            return ((ISqlWhereBuilder)_join).RemoveWhere();
        }

        public bool RemoveWhere(string whereName)
        {
            return ((ISqlWhereBuilder)_join).RemoveWhere(whereName);
        }

        #endregion Where

        /*
         * ISqlGroupBuilder
         */

        #region Group

        public ISqlGroupBuilder GroupBy(params string[] groupExpressions)
        {
            // Grouping, having and ordering are also forwarded to _join, through casts to
            // ISqlGroupBuilder, ISqlHavingBuilder and ISqlOrderBuilder. Each cast throws
            // InvalidCastException if _join lacks that interface.
            return ((ISqlGroupBuilder)_join).GroupBy(groupExpressions);
        }

        public ISqlGroupBuilder GroupBy(string groupClause)
        {
            // A call with one string binds to this overload rather than to the params one, because
            // C# prefers the non-expanded form.
            return ((ISqlGroupBuilder)_join).GroupBy(groupClause);
        }

        public ISqlGroupBuilder AsGroupBy()
        {
            return _join.AsGroupBy();
        }

        #endregion Group

        /*
         * ISqlHavingBuilder
         */

        #region Having

        public ISqlHavingAndOr HavingValue(string left, object value)
        {
            return ((ISqlHavingBuilder)_join).HavingValue(left, value);
        }

        public ISqlHavingAndOr HavingValue(string left, SqlBinaryOperator sqlOperator, object value)
        {
            return ((ISqlHavingBuilder)_join).HavingValue(left, sqlOperator, value);
        }

        public ISqlHavingAndOr Having(string left, ISqlParameter parameter)
        {
            return ((ISqlHavingBuilder)_join).Having(left, parameter);
        }

        public ISqlHavingAndOr Having(string left, SqlBinaryOperator sqlOperator, ISqlParameter parameter)
        {
            return ((ISqlHavingBuilder)_join).Having(left, sqlOperator, parameter);
        }

        public ISqlHavingAndOr Having(string left, string right)
        {
            return ((ISqlHavingBuilder)_join).Having(left, right);
        }

        public ISqlHavingAndOr Having(string left, SqlBinaryOperator sqlOperator, string right)
        {
            return ((ISqlHavingBuilder)_join).Having(left, sqlOperator, right);
        }

        public ISqlHavingAndOr Having(string left, ISqlBuilder sqlBuilder)
        {
            return ((ISqlHavingBuilder)_join).Having(left, sqlBuilder);
        }

        public ISqlHavingAndOr Having(string left, SqlBinaryOperator sqlOperator, ISqlBuilder sqlBuilder)
        {
            return ((ISqlHavingBuilder)_join).Having(left, sqlOperator, sqlBuilder);
        }

        public ISqlHavingAndOr Having(ISqlHavingCondition condition)
        {
            return ((ISqlHavingBuilder)_join).Having(condition);
        }

        public ISqlHavingAndOr HavingRaw(string havingClause, params ISqlParameter[] parameters)
        {
            return ((ISqlHavingBuilder)_join).HavingRaw(havingClause, parameters);
        }

        public ISqlHavingAndOr Having(ISqlHavingCondition condition, string havingName)
        {
            return ((ISqlHavingBuilder)_join).Having(condition, havingName);
        }

        public ISqlHavingAndOr HavingRaw(string havingClause, string havingName, params ISqlParameter[] parameters)
        {
            return ((ISqlHavingBuilder)_join).HavingRaw(havingClause, havingName, parameters);
        }

        public ISqlHavingAndOr AsHaving()
        {
            return _join.AsHaving();
        }

        #endregion Having

        /*
         * ISqlOrderBuilder
         */

        #region OrderBy

        public ISqlOrderThenBuilder OrderByAscending(params string[] orderExpressions)
        {
            // The order calls return the join builder's ISqlOrderThenBuilder, so chaining leaves
            // this object at this point.
            return ((ISqlOrderBuilder)_join).OrderByAscending(orderExpressions);
        }

        public ISqlOrderThenBuilder OrderByDescending(params string[] orderExpressions)
        {
            return ((ISqlOrderBuilder)_join).OrderByDescending(orderExpressions);
        }

        public ISqlOrderThenBuilder OrderByRaw(string orderClause)
        {
            return ((ISqlOrderBuilder)_join).OrderByRaw(orderClause);
        }

        public ISqlOrderThenBuilder OrderByRaw(string orderClause, string alias)
        {
            return ((ISqlOrderBuilder)_join).OrderByRaw(orderClause, alias);
        }

        public ISqlOrderThenBuilder AsOrderBy()
        {
            return _join.AsOrderBy();
        }

        #endregion OrderBy
    }
}
