/*
 * Builds a function call by storing the function name, its return type and its parameters in a
 * FunctionBuildStatement. Clone yields a new builder holding a copy of that statement.
 */
namespace RalmeLia.Data
{
    internal class SqlFunctionBuilder : SqlBuilderBase, ISqlFunctionBuilder
    {
        private FunctionBuildStatement _statement;

        public SqlFunctionBuilder(string name = "")
            : base(name)
        {
            _statement = new FunctionBuildStatement();
        }

        public override SqlStatementType SqlType => SqlStatementType.Function;

        internal override SqlBuildStatement Statement => _statement;

        #region Function;

        /// <summary>
        /// The name and return type are overwritten on each call. The parameters go through
        /// AddParameters, so whether earlier ones remain depends on that method.
        /// </summary>
        public ISqlBuilder Function(string procedureName, FunctionReturnType returnType, params ISqlParameter[] parameters)
        {
            _statement.SqlRaw = procedureName;
            _statement.ReturnType = returnType;
            _statement.AddParameters(parameters);
            return this;
        }

        #endregion

        public override ISqlBuilder Clone()
        {
            // The object initializer replaces the statement the constructor just created; the
            // field is not readonly, so this assignment compiles.
            return new SqlFunctionBuilder(Name)
            {
                _statement = (FunctionBuildStatement)Statement.Clone()
            };
        }
    }
}
