/*
 * Shared base that adds AND and OR conditions to an existing HAVING element. It is generic in the
 * type each call returns, so both the having builder and a standalone condition can use it. Each
 * public method builds a ConditionElement, or takes one from another condition, and registers any
 * parameters with the clause. Most then pass the element to HavingCondition, which appends it to
 * the clause's HavingElement with the chosen stitching type. That method throws when no
 * HavingElement exists yet, so Having must come before those AndHaving and OrHaving calls.
 * Subclasses supply BuilderResult.
 */
using System;

namespace RalmeLia.Data
{
    internal abstract class SqlHavingAndOr<TCondition> : SqlBuilderComb, ISqlHavingAndOr<TCondition>
    {
        /// <summary>
        /// Having clause, shared with subclasses. SqlHavingCondition exposes it through its Clause
        /// property.
        /// </summary>
        protected SqlBuildClause _clause;
        /// <summary>
        /// Returned by every public method. Both subclasses shown return themselves.
        /// </summary>
        protected abstract TCondition BuilderResult();

        public SqlHavingAndOr(ISqlBuilder builder, SqlBuildClause having) : base(builder)
        {
            _clause = having;
        }

        private TCondition HavingCondition(ConditionElement condition, SqlStitchingType stitchingType)
        {
            if (_clause.TryGet<HavingElement>(out HavingElement element))
            {
                // The condition is appended inside the existing element instead of through the
                // clause's Add, so Changed is called explicitly alongside it.
                _clause.Changed();
                element.Condition.AndOr.Add(condition, stitchingType);
            }
            else
            {
                // Without a HavingElement, nothing is stored and the call fails.
                throw new InvalidOperationException("Please call 'Having' before adding conditions.");
            }

            return BuilderResult();
        }

        #region

        public TCondition AndHaving(string left, ISqlParameter parameter)
        {
            return AndHaving(left, SqlBinaryOperator.Equals, parameter);
        }

        public TCondition AndHaving(string left, SqlBinaryOperator sqlOperator, ISqlParameter parameter)
        {
            // The parameter is registered before HavingCondition runs. If that call then throws
            // because there is no HavingElement, the parameter stays registered.
            _clause.AddParameter(parameter);
            return HavingCondition(
                new ConditionElement(left, SqlOperatorConverter.ToSqlOperator(sqlOperator), parameter, SqlRightType.Parameter, false),
                SqlStitchingType.And);
        }

        public TCondition AndHaving(string left, string right)
        {
            // The right side is SQL text marked SqlRightType.Clause, not a bound value, and the
            // operator is SqlOperator.Equals itself.
            return HavingCondition(
                new ConditionElement(left, SqlOperator.Equals, right, SqlRightType.Clause, false),
                SqlStitchingType.And);
        }

        public TCondition AndHaving(string left, SqlBinaryOperator sqlOperator, string right)
        {
            return HavingCondition(
                new ConditionElement(left, SqlOperatorConverter.ToSqlOperator(sqlOperator), right, SqlRightType.Clause, false),
                SqlStitchingType.And);
        }

        public TCondition AndHaving(string left, ISqlBuilder sqlBuilder)
        {
            return AndHaving(left, SqlBinaryOperator.Equals, sqlBuilder);
        }

        public TCondition AndHaving(string left, SqlBinaryOperator sqlOperator, ISqlBuilder sqlBuilder)
        {
            // The cast to SqlBuilderBase is needed to reach Statement. The subquery's statement
            // parameters are copied into this clause, and the statement becomes the right side.
            SqlBuilderBase builder = (SqlBuilderBase)sqlBuilder;
            _clause.AddParameters(builder.Statement.Parameters);
            return HavingCondition(
                new ConditionElement(left, SqlOperatorConverter.ToSqlOperator(sqlOperator), builder.Statement, SqlRightType.Statement, false),
                SqlStitchingType.And);
        }

        public TCondition AndHaving(ISqlHavingCondition condition)
        {
            return AndHaving(condition, "");
        }

        public TCondition AndHaving(ISqlHavingCondition condition, string havingName)
        {
            // Merges another condition's HavingElement. If this clause already has one, the
            // other's inner condition is renamed and stitched in with AND. If not, the whole
            // element is renamed and added, so this path needs no earlier Having call. A condition
            // with no HavingElement is ignored, and even its parameters are not copied.
            SqlHavingCondition ch = (SqlHavingCondition)condition;

            if (ch.Clause.TryGet<HavingElement>(out HavingElement hElement))
            {
                if (_clause.TryGet<HavingElement>(out HavingElement element))
                {
                    _clause.Changed();
                    hElement.Condition.ElementName = havingName;
                    element.Condition.AndOr.Add(hElement.Condition, SqlStitchingType.And);
                }
                else
                {
                    hElement.ElementName = havingName;
                    _clause.Add(hElement);
                }
                // Runs in both branches.
                _clause.AddParameters(ch.BuilderParameters);
            }

            return BuilderResult();
        }

        public TCondition AndHavingRaw(string clause, params ISqlParameter[] parameters)
        {
            // Empty name, not null.
            return AndHavingRaw(clause, "", parameters);
        }

        public TCondition AndHavingRaw(string clause, string havingName, params ISqlParameter[] parameters)
        {
            // The raw text becomes the right side with a null left, and the name is set on the
            // condition element.
            _clause.AddParameters(parameters);
            return HavingCondition(
                new ConditionElement(null, SqlOperator.Equals, clause, SqlRightType.Clause, havingName, false),
                SqlStitchingType.And);
        }

        public TCondition AndHavingValue(string left, object value)
        {
            return AndHavingValue(left, SqlBinaryOperator.Equals, value);
        }

        public TCondition AndHavingValue(string left, SqlBinaryOperator sqlOperator, object value)
        {
            // The object itself is the right side, marked SqlRightType.Value. No parameter is
            // registered here.
            return HavingCondition(
                new ConditionElement(left, SqlOperatorConverter.ToSqlOperator(sqlOperator), value, SqlRightType.Value, false),
                SqlStitchingType.And);
        }

        #endregion

        #region

        public TCondition OrHaving(string left, ISqlParameter parameter)
        {
            // The OR overloads mirror the AND ones but stitch with SqlStitchingType.Or.
            return OrHaving(left, SqlBinaryOperator.Equals, parameter);
        }

        public TCondition OrHaving(string left, SqlBinaryOperator sqlOperator, ISqlParameter parameter)
        {
            _clause.AddParameter(parameter);
            return HavingCondition(
                new ConditionElement(left, SqlOperatorConverter.ToSqlOperator(sqlOperator), parameter, SqlRightType.Parameter, false),
                SqlStitchingType.Or);
        }

        public TCondition OrHaving(string left, string right)
        {
            // Goes through the operator overload, so here Equals passes through
            // SqlOperatorConverter.
            return OrHaving(left, SqlBinaryOperator.Equals, right);
        }

        public TCondition OrHaving(string left, SqlBinaryOperator sqlOperator, string right)
        {
            return HavingCondition(
                new ConditionElement(left, SqlOperatorConverter.ToSqlOperator(sqlOperator), right, SqlRightType.Clause, false),
                SqlStitchingType.Or);
        }

        public TCondition OrHaving(string left, ISqlBuilder sqlBuilder)
        {
            return OrHaving(left, SqlBinaryOperator.Equals, sqlBuilder);
        }

        public TCondition OrHaving(string left, SqlBinaryOperator sqlOperator, ISqlBuilder sqlBuilder)
        {
            SqlBuilderBase builder = (SqlBuilderBase)sqlBuilder;
            _clause.AddParameters(builder.Statement.Parameters);
            return HavingCondition(
                new ConditionElement(left, SqlOperatorConverter.ToSqlOperator(sqlOperator), builder.Statement, SqlRightType.Statement, false),
                SqlStitchingType.Or);
        }

        public TCondition OrHaving(ISqlHavingCondition condition)
        {
            return OrHaving(condition, "");
        }

        public TCondition OrHaving(ISqlHavingCondition condition, string havingName)
        {
            // Same merge as AndHaving with a condition and name. When no element exists yet, the
            // other element is added whole and the OR stitching plays no part.
            SqlHavingCondition ch = (SqlHavingCondition)condition;

            if (ch.Clause.TryGet<HavingElement>(out HavingElement hElement))
            {
                if (_clause.TryGet<HavingElement>(out HavingElement element))
                {
                    _clause.Changed();
                    hElement.Condition.ElementName = havingName;
                    element.Condition.AndOr.Add(hElement.Condition, SqlStitchingType.Or);
                }
                else
                {
                    hElement.ElementName = havingName;
                    _clause.Add(hElement);
                }
                _clause.AddParameters(ch.BuilderParameters);
            }

            return BuilderResult();
        }

        public TCondition OrHavingRaw(string clause, params ISqlParameter[] parameters)
        {
            return OrHavingRaw(clause, "", parameters);
        }

        public TCondition OrHavingRaw(string clause, string havingName, params ISqlParameter[] parameters)
        {
            _clause.AddParameters(parameters);
            return HavingCondition(
                new ConditionElement(null, SqlOperator.Equals, clause, SqlRightType.Clause, havingName, false),
                SqlStitchingType.Or);
        }

        public TCondition OrHavingValue(string left, object value)
        {
            return OrHavingValue(left, SqlBinaryOperator.Equals, value);
        }

        public TCondition OrHavingValue(string left, SqlBinaryOperator sqlOperator, object value)
        {
            return HavingCondition(
                new ConditionElement(left, SqlOperatorConverter.ToSqlOperator(sqlOperator), value, SqlRightType.Value, false),
                SqlStitchingType.Or);
        }

        #endregion
    }
}
