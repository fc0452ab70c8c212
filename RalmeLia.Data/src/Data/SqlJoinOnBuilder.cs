/*
 * Adds the On methods for the current join and lets a join chain go on into the where, group,
 * having and order parts of the statement. Each On overload builds or takes a ConditionElement,
 * registers its parameters in the join clause, and stores it through AddOn as the current join's
 * On. Every method in the Where, Remove Where, Having and Order By regions forwards to the
 * ISqlWhereBuilder given to the constructor and returns its result. After one of those calls the
 * chain continues on that builder, while BuilderResult returning this keeps the inherited AndOn
 * and OrOn on the join chain.
 */
using System;

namespace RalmeLia.Data
{
    internal abstract class SqlJoinOnBuilder : SqlJoinOnAndOr<ISqlJoinOnAndOr>, ISqlJoinOnBuilder
    {
        /// <summary>
        /// Receives every forwarded where, group, having and order call; SqlJoinBuilder sets it to
        /// a SqlWhereBuilder.
        /// </summary>
        protected ISqlWhereBuilder _where;

        public SqlJoinOnBuilder(ISqlBuilder builder, ISqlWhereBuilder where, SqlBuildClause join) : base(builder, join)
        {
            this._where = where;
        }

        protected override ISqlJoinOnAndOr BuilderResult()
        {
            return this;
        }

        /// <summary>
        /// JoinOnCondition appends, but this method replaces any On already set on the current
        /// join. Calling On twice therefore keeps only the second condition, and AndOn or OrOn are
        /// needed to add more. Without a current join it throws InvalidOperationException.
        /// </summary>
        private ISqlJoinOnAndOr AddOn(ConditionElement condition)
        {
            if (this._current != null)
            {
                this._current.On = condition;
            }
            else
            {
                throw new InvalidOperationException("Please call 'Join' before adding conditions.");
            }
            return BuilderResult();
        }

        /// <summary>
        /// Here the operator is SqlOperator.Equals directly, without going through
        /// SqlOperatorConverter.
        /// </summary>
        public ISqlJoinOnAndOr On(string left, string right)
        {
            return AddOn(new ConditionElement(left, SqlOperator.Equals, right, SqlRightType.Clause));
        }

        public ISqlJoinOnAndOr On(string left, SqlBinaryOperator sqlOperator, string right)
        {
            return AddOn(new ConditionElement(left, SqlOperatorConverter.ToSqlOperator(sqlOperator), right, SqlRightType.Clause));
        }

        /// <summary>
        /// The parameter goes into the join clause so the statement carries it, and the condition
        /// refers to it as a Parameter-type right side.
        /// </summary>
        public ISqlJoinOnAndOr On(string left, ISqlParameter parameter)
        {
            _clause.AddParameter(parameter);
            return AddOn(new ConditionElement(left, SqlOperator.Equals, parameter, SqlRightType.Parameter));
        }

        public ISqlJoinOnAndOr On(string left, SqlBinaryOperator sqlOperator, ISqlParameter parameter)
        {
            _clause.AddParameter(parameter);
            return AddOn(new ConditionElement(left, SqlOperatorConverter.ToSqlOperator(sqlOperator), parameter, SqlRightType.Parameter));
        }

        /// <summary>
        /// Compares against a subquery. The builder must derive from SqlBuilderBase for the cast,
        /// and its statement's parameters are copied into the join clause before the statement
        /// becomes the right side.
        /// </summary>
        public ISqlJoinOnAndOr On(string left, ISqlBuilder sqlBuilder)
        {
            var builder = (SqlBuilderBase)sqlBuilder;
            _clause.AddParameters(builder.Statement.Parameters);
            return AddOn(new ConditionElement(left, SqlOperator.Equals, builder.Statement, SqlRightType.Statement));
        }

        public ISqlJoinOnAndOr On(string left, SqlBinaryOperator sqlOperator, ISqlBuilder sqlBuilder)
        {
            var builder = (SqlBuilderBase)sqlBuilder;
            _clause.AddParameters(builder.Statement.Parameters);
            return AddOn(new ConditionElement(left, SqlOperatorConverter.ToSqlOperator(sqlOperator), builder.Statement, SqlRightType.Statement));
        }

        /// <summary>
        /// Lifts the WhereElement found in a SqlJoinCondition and uses its condition as On, after
        /// copying the condition builder's parameters. A condition with no WhereElement, such as
        /// one built only from a blank clause, raises ArgumentException.
        /// </summary>
        public ISqlJoinOnAndOr On(ISqlJoinCondition condition)
        {
            var joinCondition = (SqlJoinCondition)condition;

            if (joinCondition.Clause.TryGet<WhereElement>(out WhereElement element))
            {
                _clause.AddParameters(joinCondition.BuilderParameters);
                return AddOn(element.Condition);
            }
            throw new ArgumentException("Invalid 'On' condition.");
        }

        /// <summary>
        /// The raw text becomes a Clause-type right side with no left side. The parameters it needs
        /// have to be passed here so the join clause carries them.
        /// </summary>
        public ISqlJoinOnAndOr OnRaw(string clause, params ISqlParameter[] parameters)
        {
            ConditionElement element = new ConditionElement(null, SqlOperator.Equals, clause, SqlRightType.Clause);
            _clause.AddParameters(parameters);
            return AddOn(element);
        }

        /// <summary>
        /// The value is stored in the condition as is and compared with Equals; no parameter is
        /// registered for it here.
        /// </summary>
        public ISqlJoinOnAndOr OnValue(string left, object value)
        {
            return AddOn(new ConditionElement(left, SqlOperator.Equals, value, SqlRightType.Value));
        }

        public ISqlJoinOnAndOr OnValue(string left, SqlBinaryOperator sqlOperator, object value)
        {
            return AddOn(new ConditionElement(left, SqlOperatorConverter.ToSqlOperator(sqlOperator), value, SqlRightType.Value));
        }

        #region Where

        /// <summary>
        /// Reports the where builder's state, not anything about the joins.
        /// </summary>
        public bool HasWhere => this._where.HasWhere;

        /// <summary>
        /// Each Where method hands its arguments unchanged to the where builder. The returned
        /// ISqlWhereAndOr belongs to that builder, so further calls go to it.
        /// </summary>
        public ISqlWhereAndOr WhereValue(string left, object value)
        {
            return _where.WhereValue(left, value);
        }

        public ISqlWhereAndOr WhereValue(string left, SqlBinaryOperator sqlOperator, object value)
        {
            return _where.WhereValue(left, sqlOperator, value);
        }

        public ISqlWhereAndOr Where(string left, ISqlParameter parameter)
        {
            return _where.Where(left, parameter);
        }

        public ISqlWhereAndOr Where(string left, SqlBinaryOperator sqlOperator, ISqlParameter parameter)
        {
            return _where.Where(left, sqlOperator, parameter);
        }

        public ISqlWhereAndOr Where(string left, string right)
        {
            return _where.Where(left, right);
        }

        public ISqlWhereAndOr Where(string left, SqlBinaryOperator sqlOperator, string right)
        {
            return _where.Where(left, sqlOperator, right);
        }

        public ISqlWhereAndOr Where(string left, ISqlBuilder sqlBuilder)
        {
            return _where.Where(left, sqlBuilder);
        }

        public ISqlWhereAndOr Where(string left, SqlBinaryOperator sqlOperator, ISqlBuilder sqlBuilder)
        {
            return _where.Where(left, sqlOperator, sqlBuilder);
        }

        public ISqlWhereAndOr Where(ISqlWhereCondition condition)
        {
            return _where.Where(condition);
        }

        public ISqlWhereAndOr WhereRaw(string whereClause, params ISqlParameter[] parameters)
        {
            return _where.WhereRaw(whereClause, parameters);
        }

        public ISqlWhereAndOr Where(ISqlWhereCondition condition, string whereName)
        {
            return _where.Where(condition, whereName);
        }

        public ISqlWhereAndOr WhereRaw(string whereClause, string whereName, params ISqlParameter[] parameters)
        {
            return _where.WhereRaw(whereClause, whereName, parameters);
        }

        public ISqlWhereAndOr WhereIsNull(string left)
        {
            return _where.WhereIsNull(left);
        }

        public ISqlWhereAndOr WhereIsNotNull(string left)
        {
            return _where.WhereIsNotNull(left);
        }

        /// <summary>
        /// The subquery builder is passed on as given; any cast or parameter copying is left to the
        /// where builder.
        /// </summary>
        public ISqlWhereAndOr WhereExists(ISqlBuilder sqlBuilder)
        {
            return _where.WhereExists(sqlBuilder);
        }

        public ISqlWhereAndOr WhereNotExists(ISqlBuilder sqlBuilder)
        {
            return _where.WhereNotExists(sqlBuilder);
        }

        #endregion

        #region Remove Where

        public bool RemoveWhere(string whereName)
        {
            return _where.RemoveWhere(whereName);
        }

        public bool RemoveWhere()
        {
            return _where.RemoveWhere();
        }

        #endregion

        #region Having

        /// <summary>
        /// GroupBy and the having methods also go through the where builder, so a join chain can
        /// skip WHERE and move straight to grouping.
        /// </summary>
        public ISqlGroupBuilder GroupBy(params string[] groupExpressions)
        {
            return _where.GroupBy(groupExpressions);
        }

        public ISqlGroupBuilder GroupBy(string groupClause)
        {
            return _where.GroupBy(groupClause);
        }

        public ISqlGroupBuilder AsGroupBy()
        {
            return _where.AsGroupBy();
        }

        public ISqlHavingAndOr HavingValue(string left, object value)
        {
            return _where.HavingValue(left, value);
        }

        public ISqlHavingAndOr HavingValue(string left, SqlBinaryOperator sqlOperator, object value)
        {
            return _where.HavingValue(left, sqlOperator, value);
        }

        public ISqlHavingAndOr Having(string left, ISqlParameter parameter)
        {
            return _where.Having(left, parameter);
        }

        public ISqlHavingAndOr Having(string left, SqlBinaryOperator sqlOperator, ISqlParameter parameter)
        {
            return _where.Having(left, sqlOperator, parameter);
        }

        public ISqlHavingAndOr Having(string left, string right)
        {
            return _where.Having(left, right);
        }

        public ISqlHavingAndOr Having(string left, SqlBinaryOperator sqlOperator, string right)
        {
            return _where.Having(left, sqlOperator, right);
        }

        public ISqlHavingAndOr Having(string left, ISqlBuilder sqlBuilder)
        {
            return _where.Having(left, sqlBuilder);
        }

        public ISqlHavingAndOr Having(string left, SqlBinaryOperator sqlOperator, ISqlBuilder sqlBuilder)
        {
            return _where.Having(left, sqlOperator, sqlBuilder);
        }

        public ISqlHavingAndOr Having(ISqlHavingCondition condition)
        {
            return _where.Having(condition);
        }

        public ISqlHavingAndOr HavingRaw(string havingClause, params ISqlParameter[] parameters)
        {
            return _where.HavingRaw(havingClause, parameters);
        }

        public ISqlHavingAndOr Having(ISqlHavingCondition condition, string havingName)
        {
            return _where.Having(condition, havingName);
        }

        public ISqlHavingAndOr HavingRaw(string havingClause, string havingName, params ISqlParameter[] parameters)
        {
            return _where.HavingRaw(havingClause, havingName, parameters);
        }

        public ISqlHavingAndOr AsHaving()
        {
            return _where.AsHaving();
        }

        #endregion

        #region Order By

        /// <summary>
        /// Ordering is forwarded in the same way and leaves the join clause unchanged.
        /// </summary>
        public ISqlOrderThenBuilder OrderByAscending(params string[] orderExpressions)
        {
            return _where.OrderByAscending(orderExpressions);
        }

        public ISqlOrderThenBuilder OrderByDescending(params string[] orderExpressions)
        {
            return _where.OrderByDescending(orderExpressions);
        }

        public ISqlOrderThenBuilder OrderByRaw(string orderClause)
        {
            return _where.OrderByRaw(orderClause);
        }

        public ISqlOrderThenBuilder OrderByRaw(string orderClause, string alias)
        {
            return _where.OrderByRaw(orderClause, alias);
        }

        public ISqlOrderThenBuilder AsOrderBy()
        {
            return this._where.AsOrderBy();
        }

        #endregion

    }
}
