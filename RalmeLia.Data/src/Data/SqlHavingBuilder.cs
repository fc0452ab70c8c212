/*
 * Starts the HAVING clause and forwards ORDER BY calls to a SqlOrderBuilder it creates over the
 * order clause. Each Having overload builds one HavingElement and passes it to AddHaving, which
 * allows only one HavingElement per clause. Further conditions are added with the AndHaving and
 * OrHaving methods inherited from SqlHavingAndOr. All having methods return this builder as
 * ISqlHavingAndOr.
 */
using System;

namespace RalmeLia.Data
{
    internal class SqlHavingBuilder : SqlHavingAndOr<ISqlHavingAndOr>, ISqlHavingAndOr, ISqlHavingBuilder
    {
        /// <summary>
        /// Order builder created in the constructor. It receives every order call.
        /// </summary>
        private readonly ISqlOrderBuilder _orderby;

        public SqlHavingBuilder(ISqlBuilder builder, SqlBuildClause having, SqlBuildClause order) : base(builder, having)
        {
            _orderby = new SqlOrderBuilder(builder, order);
        }

        /// <summary>
        /// Returning this lets the inherited And and Or methods keep chaining on the same builder.
        /// </summary>
        protected override ISqlHavingAndOr BuilderResult() => this;

        private ISqlHavingAndOr AddHaving(SqlElement element)
        {
            // A second Having call throws and leaves the clause without a new element. Overloads
            // that register parameters have already done so by the time this check runs.
            if (!_clause.TryGet<HavingElement>(out HavingElement _))
            {
                _clause.Add(element);
            }
            else
            {
                throw new InvalidOperationException("Repeatedly calling 'Having'.");
            }

            return BuilderResult();
        }

        #region Build Having

        public ISqlHavingAndOr Having(string left, ISqlParameter parameter)
        {
            // Without an operator argument, SqlOperator.Equals is stored directly, with no
            // conversion.
            _clause.AddParameter(parameter);
            return AddHaving(new HavingElement(left, SqlOperator.Equals, parameter, SqlRightType.Parameter, ""));
        }

        public ISqlHavingAndOr Having(string left, SqlBinaryOperator sqlOperator, ISqlParameter parameter)
        {
            _clause.AddParameter(parameter);
            return AddHaving(new HavingElement(left, SqlOperatorConverter.ToSqlOperator(sqlOperator), parameter, SqlRightType.Parameter, ""));
        }

        public ISqlHavingAndOr Having(string left, string right)
        {
            return AddHaving(new HavingElement(left, SqlOperator.Equals, right, SqlRightType.Clause, ""));
        }

        public ISqlHavingAndOr Having(string left, SqlBinaryOperator sqlOperator, string right)
        {
            return AddHaving(new HavingElement(left, SqlOperatorConverter.ToSqlOperator(sqlOperator), right, SqlRightType.Clause, ""));
        }

        public ISqlHavingAndOr Having(string left, ISqlBuilder sqlBuilder)
        {
            // Like SqlFromBuilder.From with a subquery, the subquery's parameters are copied
            // into this clause here.
            SqlBuilderBase builder = (SqlBuilderBase)sqlBuilder;
            _clause.AddParameters(builder.BuilderParameters);
            return AddHaving(new HavingElement(left, SqlOperator.Equals, builder.Statement, SqlRightType.Statement, ""));
        }

        public ISqlHavingAndOr Having(string left, SqlBinaryOperator sqlOperator, ISqlBuilder sqlBuilder)
        {
            SqlBuilderBase builder = (SqlBuilderBase)sqlBuilder;
            _clause.AddParameters(builder.BuilderParameters);
            return AddHaving(new HavingElement(left, SqlOperatorConverter.ToSqlOperator(sqlOperator), builder.Statement, SqlRightType.Statement, ""));
        }

        public ISqlHavingAndOr Having(ISqlHavingCondition condition)
        {
            return Having(condition, "");
        }

        public ISqlHavingAndOr Having(ISqlHavingCondition condition, string havingName)
        {
            SqlHavingCondition ch = (SqlHavingCondition)condition;

            // The source condition's HavingElement is renamed in place and its parameters are
            // copied before AddHaving runs. If this clause already holds a HavingElement,
            // AddHaving throws after both steps.
            if (ch.Clause.TryGet<HavingElement>(out HavingElement element))
            {
                element.ElementName = havingName;
                _clause.AddParameters(ch.BuilderParameters);
                return AddHaving(element);
            }
            else
            {
                // A condition that holds no HavingElement is rejected.
                throw new ArgumentException("Invalid 'Having' condition.");
            }
        }

        public ISqlHavingAndOr HavingRaw(string havingClause, params ISqlParameter[] parameters)
        {
            return HavingRaw(havingClause, "", parameters);
        }

        public ISqlHavingAndOr HavingRaw(string havingClause, string havingName, params ISqlParameter[] parameters)
        {
            _clause.AddParameters(parameters);
            // Raw text uses HavingElement's two-argument constructor with the name. The parameters
            // are registered with the clause only.
            return AddHaving(new HavingElement(havingClause, havingName));
        }

        public ISqlHavingAndOr HavingValue(string left, object value)
        {
            // The object goes in as SqlRightType.Value and no parameter is registered.
            return AddHaving(new HavingElement(left, SqlOperator.Equals, value, SqlRightType.Value, ""));
        }

        public ISqlHavingAndOr HavingValue(string left, SqlBinaryOperator sqlOperator, object value)
        {
            return AddHaving(new HavingElement(left, SqlOperatorConverter.ToSqlOperator(sqlOperator), value, SqlRightType.Value, ""));
        }

        #endregion

        public ISqlOrderThenBuilder OrderByAscending(params string[] orderExpressions)
        {
            // Order calls return the order builder's ISqlOrderThenBuilder, which ends the having
            // chain.
            return _orderby.OrderByAscending(orderExpressions);
        }

        public ISqlOrderThenBuilder OrderByDescending(params string[] orderExpressions)
        {
            return _orderby.OrderByDescending(orderExpressions);
        }

        public ISqlOrderThenBuilder OrderByRaw(string orderClause)
        {
            return _orderby.OrderByRaw(orderClause);
        }

        public ISqlOrderThenBuilder OrderByRaw(string orderClause, string alias)
        {
            return _orderby.OrderByRaw(orderClause, alias);
        }

        public ISqlOrderThenBuilder AsOrderBy()
        {
            return (SqlOrderBuilder)_orderby;
        }
    }
}
