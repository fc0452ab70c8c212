
/*
 * Builds a standalone WHERE condition that can later be passed into a WHERE builder's Where,
 * AndWhere or OrWhere calls. It owns a private SqlConditionBuilder, and the Condition clause of
 * that builder's ConditionStatement serves as the clause for the inherited And/Or methods. Create
 * calls seed the clause with a WhereElement. The consuming builder then reads Clause and
 * BuilderParameters to take over the condition tree and its parameters.
 */
namespace RalmeLia.Data
{
#pragma warning disable CS8619
    internal class SqlWhereCondition:
        SqlWhereAndOr<ISqlWhereCondition>,
        ISqlWhereCondition
    {
        private readonly SqlConditionBuilder _cbuilder;

        public SqlWhereCondition(bool isEmbedded):this(new SqlConditionBuilder(SqlConditionType.Where,isEmbedded))
        {
        }

        private SqlWhereCondition(SqlConditionBuilder builder):
            base(builder, ((ConditionStatement)builder.Statement).Condition)
        {
            // The base class stores the builder as _builder, and casting it back gives typed
            // access to the builder's Condition and AddParameters.
            _cbuilder = (SqlConditionBuilder)_builder;
        }

        public ISqlWhereCondition Create(string clause, ISqlParameter[] parameters, string builderAlias)
        {
            _cbuilder.AddParameters(parameters);
            // A blank clause only registers the parameters and adds no element.
            if (!string.IsNullOrWhiteSpace(clause))
            {
                _cbuilder.Condition.Condition.Add(new WhereElement(clause, builderAlias));
            }

            return this;
        }

        public ISqlWhereCondition Create(string left,
            SqlOperator sqlOperator,
            object right,
            SqlRightType rightType,
            params ISqlParameter[] parameters)
        {
            // This overload always marks the condition as unaided by passing true.
            Create(left,sqlOperator,right, rightType, true, parameters);
            return this;
        }

        public ISqlWhereCondition Create(string left, 
            SqlOperator sqlOperator, 
            object right,
            SqlRightType rightType,
            bool isUnaided, 
            params ISqlParameter[] parameters)
        {
            if (parameters.Length > 0)
            {
                _cbuilder.AddParameters(parameters);
            }

            if (rightType == SqlRightType.Parameter)
            {
                if (right is ISqlParameter parameter)
                {
                    // A parameter on the right side is registered through the clause callback, in
                    // addition to any explicit parameters passed to the builder.
                    _clause.AddParameter(parameter);
                }
            }

            var condition = new ConditionElement(left, sqlOperator, right, rightType, "", isUnaided);
            // Each call adds another WhereElement, but consumers read only the first one through
            // TryGet.
            _clause.Add(new WhereElement(condition));
            return this;
        }

        #region Override Where

        public SqlBuildClause Clause => _clause;

        public ISqlParameter[] BuilderParameters => _cbuilder.Condition.Parameters;

        protected override ISqlWhereCondition BuilderResult()
        {
            return this;
        }

        #endregion
    }
}
