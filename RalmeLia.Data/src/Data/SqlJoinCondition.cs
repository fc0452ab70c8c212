/*
 * Collects a standalone join condition that the On, AndOn and OrOn overloads taking an
 * ISqlJoinCondition later lift into a join. The private constructor gives the condition clause of
 * its SqlConditionBuilder to the base as the clause to fill, so both Create overloads write into
 * that one clause. Those consumers read the WhereElement found through Clause and copy
 * BuilderParameters into their own clause.
 */
using System;

namespace RalmeLia.Data
{
    internal class SqlJoinCondition : SqlJoinOnAndOr<ISqlJoinCondition>, ISqlJoinCondition
    {
        private readonly SqlConditionBuilder _cbuilder;

        public SqlJoinCondition(bool isEmbedded)
            : this(new SqlConditionBuilder(SqlConditionType.JoinOn, isEmbedded))
        {
        }

        private SqlJoinCondition(SqlConditionBuilder builder)
            : base(builder, builder.Condition.Condition)
        {
            this._cbuilder = (SqlConditionBuilder)_builder;
        }

        public ISqlJoinCondition Create(string clause, ISqlParameter[] parameters, string builderAlias)
        {
            _cbuilder.AddParameters(parameters);
            // A blank clause adds only the parameters. If nothing else was added, no WhereElement
            // exists, so an On call given this condition throws ArgumentException, while AndOn and
            // OrOn skip it.
            if (!String.IsNullOrWhiteSpace(clause))
            {
                _cbuilder.Condition.Condition.Add(new WhereElement(clause, builderAlias));
            }
            return this;
        }

        public ISqlJoinCondition Create(string left, SqlOperator sqlOperator, object right, SqlRightType rightType, params ISqlParameter[] parameters)
        {
            if (parameters.Length > 0)
            {
                _cbuilder.AddParameters(parameters);
            }

            if (rightType == SqlRightType.Parameter)
            {
                if (right is ISqlParameter rp)
                {
                    _clause.AddParameter(rp);
                }
            }

            _clause.Add(new WhereElement(left, sqlOperator, right, rightType, ""));

            return this;
        }

        public SqlBuildClause Clause => this._clause;

        public ISqlParameter[] BuilderParameters => this._cbuilder.Condition.Parameters;

        protected override ISqlJoinCondition BuilderResult()
        {
            return this;
        }
    }

}
