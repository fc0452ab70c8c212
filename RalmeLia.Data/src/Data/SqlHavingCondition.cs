/*
 * Builds a standalone HAVING condition that the Having, AndHaving and OrHaving methods can later
 * merge into a builder. It runs over its own SqlConditionBuilder, whose condition statement
 * supplies the having clause. It exposes that clause and the builder's parameters so those merge
 * methods can read them.
 */
namespace RalmeLia.Data
{
    internal class SqlHavingCondition : SqlHavingAndOr<ISqlHavingCondition>, ISqlHavingCondition
    {
        private readonly SqlConditionBuilder _cbuilder;

        public SqlHavingCondition(bool isEmbedded) : this(new SqlConditionBuilder(SqlConditionType.Having, isEmbedded))
        {
        }

        /// <summary>
        /// The public constructor creates the SqlConditionBuilder once and passes it here. The base
        /// class gets it as the builder and also takes the having clause from its statement.
        /// _builder is then cast back to reach the concrete type.
        /// </summary>
        private SqlHavingCondition(SqlConditionBuilder builder) : base(builder, ((ConditionStatement)builder.Statement).Condition)
        {
            _cbuilder = (SqlConditionBuilder)_builder;
        }

        public ISqlHavingCondition Create(string clause, ISqlParameter[] parameters, string havingName)
        {
            _cbuilder.AddParameters(parameters);
            // Parameters are registered even when the text is blank, but only non-blank text adds
            // a HavingElement.
            if (!string.IsNullOrWhiteSpace(clause))
            {
                _cbuilder.Condition.Condition.Add(new HavingElement(clause, havingName));
            }

            return this;
        }

        public ISqlHavingCondition Create(string left, SqlOperator sqlOperator, object right, SqlRightType rightType, params ISqlParameter[] parameters)
        {
            if (parameters.Length > 0)
            {
                _cbuilder.AddParameters(parameters);
            }

            // A Parameter-typed right side that is an ISqlParameter is also registered with the
            // clause, besides any extra parameters given to the builder.
            if (rightType == SqlRightType.Parameter && right is ISqlParameter p)
            {
                _clause.AddParameter(p);
            }

            _clause.Add(new HavingElement(left, sqlOperator, right, rightType, ""));
            return this;
        }

        public SqlBuildClause Clause => _clause;

        public ISqlParameter[] BuilderParameters
        {
            get
            {
                // The merge methods copy these parameters into the target clause.
                return _cbuilder.Condition.Parameters;
            }
        }

        protected override ISqlHavingCondition BuilderResult() => this;
    }
}
