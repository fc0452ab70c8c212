/*
 * Defines the shared AND/OR condition-adding logic for a WHERE clause, used by both the main WHERE
 * builder and standalone condition objects. It works on a SqlBuildClause whose first WhereElement
 * is the root of a condition tree. Every And/Or overload builds a ConditionElement and appends it
 * to that root's AndOr collection with an And or Or stitching type. Parameters carried by the
 * right-hand side are registered with the clause before the condition is attached. Subclasses
 * decide what each fluent call returns through BuilderResult, so the same methods can chain either
 * as a WHERE builder or as a condition object.
 */
using System;

namespace RalmeLia.Data
{
#pragma warning disable CS8619
    internal abstract class SqlWhereAndOr<TCondition> : SqlBuilderComb, ISqlWhereAndOr<TCondition>
    {
        /// <summary>
        /// Clause list shared with the owning builder. Conditions added here are stored inside its
        /// first WhereElement, not as new list entries.
        /// </summary>
        protected SqlBuildClause _clause;

        public SqlWhereAndOr(ISqlBuilder builder, SqlBuildClause where) : base(builder)
        {
            _clause = where;
        }

        /// <summary>
        /// Chosen by the subclass: SqlWhereBuilder and SqlWhereCondition both return themselves,
        /// typed as their own fluent interface.
        /// </summary>
        protected abstract TCondition BuilderResult();

        /// <summary>
        /// A root WhereElement must already exist, either from a Where call or a Create call on a
        /// condition object. Otherwise this throws, so AndWhere or OrWhere cannot start a clause.
        /// </summary>
        protected TCondition AddCondition(SqlElement condition, SqlStitchingType stitchingType)
        {
            if (_clause.TryGet(out WhereElement addWhere))
            {
                // The nested AndOr collection is not part of the clause list, so adding to it
                // would not reach the clause's change callback. This explicit notification reports
                // the edit.
                _clause.Changed();
                addWhere.Condition.AndOr.Add(condition, stitchingType);
            }
            else
            {
                throw new InvalidOperationException("Please call 'Where' before adding conditions.");
            }

            return BuilderResult();
        }

        #region AndWhere

        public TCondition AndWhere(string left, ISqlParameter parameter)
        {
            // The parameter is registered before AddCondition runs, so it reaches the clause
            // callback even if AddCondition then throws for a missing Where.
            _clause.AddParameter(parameter);
            return AddCondition(new ConditionElement(left, SqlOperator.Equals, parameter, SqlRightType.Parameter, false), SqlStitchingType.And);
        }

        public TCondition AndWhere(string left, SqlBinaryOperator sqlOperator, ISqlParameter parameter)
        {
            _clause.AddParameter(parameter);
            return AddCondition(new ConditionElement(left, sqlOperator.ToSqlOperator(), parameter, SqlRightType.Parameter, false), SqlStitchingType.And);
        }

        public TCondition AndWhere(string left, string right)
        {
            return AndWhere(left, SqlBinaryOperator.Equals, right);
        }

        public TCondition AndWhere(string left, SqlBinaryOperator sqlOperator, string right)
        {
            // A string right side is stored as SqlRightType.Clause, meaning SQL text rather than a
            // bound parameter.
            return AddCondition(new ConditionElement(left, sqlOperator.ToSqlOperator(), right, SqlRightType.Clause, false), SqlStitchingType.And);
        }

        public TCondition AndWhere(string left, ISqlBuilder sqlBuilder)
        {
            return AndWhere(left, SqlBinaryOperator.Equals, sqlBuilder);
        }

        public TCondition AndWhere(string left, SqlBinaryOperator sqlOperator, ISqlBuilder sqlBuilder)
        {
            return AndWhere(left, sqlOperator.ToSqlOperator(), sqlBuilder);
        }

        private TCondition AndWhere(string left, SqlOperator sqlOperator, ISqlBuilder sqlBuilder)
        {
            // The sub-builder must be a SqlBuilderBase. Its statement becomes the right-hand side
            // and its parameters are copied into this clause so the outer query carries them.
            var innerObject = sqlBuilder as SqlBuilderBase;
            _clause.AddParameters(innerObject!.Statement.Parameters);
            return AddCondition(new ConditionElement(left, sqlOperator, innerObject.Statement, SqlRightType.Statement, false), SqlStitchingType.And);
        }

        /// <summary>
        /// Only the first WhereElement of the other condition is used. Its whole condition subtree
        /// is attached as one And child, so it stays grouped. If that condition has no
        /// WhereElement, nothing is added and no parameters are copied.
        /// </summary>
        public TCondition AndWhere(ISqlWhereCondition condition)
        {
            var innerObject = condition as SqlWhereCondition;
            if (innerObject!.Clause.TryGet(out WhereElement where))
            {
                if (_clause.TryGet(out WhereElement addWhere))
                {
                    _clause.Changed();
                    addWhere.Condition.AndOr.Add(where.Condition, SqlStitchingType.And);
                }
                else
                {
                    // Unlike AddCondition, a missing root is not an error here: the incoming
                    // WhereElement instance itself becomes this clause's root.
                    _clause.Add(where);
                }

                _clause.AddParameters(innerObject.BuilderParameters);
            }

            return BuilderResult();
        }

        public TCondition AndWhereRaw(string clause, params ISqlParameter[] parameters)
        {
            // Raw text has no left operand. The whole fragment is the right side, and the Equals
            // operator is only a placeholder for the constructor.
            var condition = new ConditionElement(null, SqlOperator.Equals, clause, SqlRightType.Clause, false);
            _clause.AddParameters(parameters);
            return AddCondition(condition, SqlStitchingType.And);
        }

        public TCondition AndWhereValue(string left, object value)
        {
            return AndWhereValue(left, SqlBinaryOperator.Equals, value);
        }

        public TCondition AndWhereValue(string left, SqlBinaryOperator sqlOperator, object value)
        {
            var condition = new ConditionElement(left, sqlOperator.ToSqlOperator(), value, SqlRightType.Value, false);
            return AddCondition(condition, SqlStitchingType.And);
        }

        public TCondition AndWhereIsNull(string left)
        {
            // The word null is passed as clause text, giving a literal IS null comparison rather
            // than a parameter.
            return AndWhere(left, SqlBinaryOperator.Is, "null");
        }

        public TCondition AndWhereIsNotNull(string left)
        {
            return AndWhere(left, SqlBinaryOperator.IsNot, "null");
        }

        public TCondition AndWhereExists(ISqlBuilder sqlBuilder)
        {
            // EXISTS has no left operand, so an empty string is passed and the sub-builder's
            // statement is the only operand.
            return AndWhere("", SqlOperator.Exists, sqlBuilder);
        }

        public TCondition AndWhereNotExists(ISqlBuilder sqlBuilder)
        {
            return AndWhere("", SqlOperator.NotExists, sqlBuilder);
        }

        #endregion

        #region OrWhere

        public TCondition OrWhere(string left, ISqlParameter parameter)
        {
            return OrWhere(left, SqlBinaryOperator.Equals, parameter);
        }

        public TCondition OrWhere(string left, SqlBinaryOperator sqlOperator, ISqlParameter parameter)
        {
            _clause.AddParameter(parameter);
            return AddCondition(new ConditionElement(left, sqlOperator.ToSqlOperator(), parameter, SqlRightType.Parameter, false), SqlStitchingType.Or);
        }

        public TCondition OrWhere(string left, string right)
        {
            return OrWhere(left, SqlBinaryOperator.Equals, right);
        }

        public TCondition OrWhere(string left, SqlBinaryOperator sqlOperator, string right)
        {
            return AddCondition(new ConditionElement(left, sqlOperator.ToSqlOperator(), right, SqlRightType.Clause, false), SqlStitchingType.Or);
        }

        public TCondition OrWhere(string left, ISqlBuilder sqlBuilder)
        {
            return OrWhere(left, SqlBinaryOperator.Equals, sqlBuilder);
        }

        public TCondition OrWhere(string left, SqlBinaryOperator sqlOperator, ISqlBuilder sqlBuilder)
        {
            return OrWhere(left, sqlOperator.ToSqlOperator(), sqlBuilder);
        }

        /// <summary>
        /// Same as the private And variant, but stitched with Or, so the condition joins its
        /// predecessor with OR.
        /// </summary>
        private TCondition OrWhere(string left, SqlOperator sqlOperator, ISqlBuilder sqlBuilder)
        {
            var innerObject = sqlBuilder as SqlBuilderBase;
            _clause.AddParameters(innerObject!.Statement.Parameters);
            return AddCondition(new ConditionElement(left, sqlOperator, innerObject.Statement, SqlRightType.Statement, false), SqlStitchingType.Or);
        }

        public TCondition OrWhere(ISqlWhereCondition condition)
        {
            var innerObject = condition as SqlWhereCondition;
            if (innerObject!.Clause.TryGet(out WhereElement where))
            {
                if (_clause.TryGet(out WhereElement addWhere))
                {
                    _clause.Changed();
                    addWhere.Condition.AndOr.Add(where.Condition, SqlStitchingType.Or);
                }
                else
                {
                    _clause.Add(where);
                }

                _clause.AddParameters(innerObject.BuilderParameters);
            }

            return BuilderResult();
        }

        public TCondition OrWhereIsNull(string left)
        {
            return OrWhere(left, SqlBinaryOperator.Is, "null");
        }

        public TCondition OrWhereIsNotNull(string left)
        {
            return OrWhere(left, SqlBinaryOperator.IsNot, "null");
        }

        public TCondition OrWhereExists(ISqlBuilder sqlBuilder)
        {
            return OrWhere("", SqlOperator.Exists, sqlBuilder);
        }

        public TCondition OrWhereNotExists(ISqlBuilder sqlBuilder)
        {
            return OrWhere("", SqlOperator.NotExists, sqlBuilder);
        }

        public TCondition OrWhereRaw(string clause, params ISqlParameter[] parameters)
        {
            var condition = new ConditionElement(null, SqlOperator.Equals, clause, SqlRightType.Clause, false);
            _clause.AddParameters(parameters);
            return AddCondition(condition, SqlStitchingType.Or);
        }

        public TCondition OrWhereValue(string left, object value)
        {
            // Builds the Equals condition directly. The result matches OrWhereValue with
            // SqlBinaryOperator.Equals.
            var condition = new ConditionElement(left, SqlOperator.Equals, value, SqlRightType.Value, false);
            return AddCondition(condition, SqlStitchingType.Or);
        }

        public TCondition OrWhereValue(string left, SqlBinaryOperator sqlOperator, object value)
        {
            var condition = new ConditionElement(left, sqlOperator.ToSqlOperator(), value, SqlRightType.Value, false);
            return AddCondition(condition, SqlStitchingType.Or);
        }

        #endregion
    }
}
