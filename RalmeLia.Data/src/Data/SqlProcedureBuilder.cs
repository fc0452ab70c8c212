/*
 * Builds a stored procedure call as a RawBuildStatement tagged Procedure. The procedure name
 * becomes its raw text, and the parameters are both added to the statement and kept, as passed, in
 * OrignalParameters.
 */
namespace RalmeLia.Data
{
    public class SqlProcedureBuilder : SqlBuilderBase, ISqlProcedureBuilder
    {
        private RawBuildStatement _statement;

        public SqlProcedureBuilder(string name = "")
            : base(name)
        {
            _statement = new RawBuildStatement(SqlStatementType.Procedure);
        }

        public override SqlStatementType SqlType => SqlStatementType.Procedure;

        internal override SqlBuildStatement Statement => _statement;

        internal ISqlParameter[] OrignalParameters { get; private set; }

        #region Procedure;

        public ISqlBuilder Procedure(string procedureName, params ISqlParameter[] parameters)
        {
            // The array reference is stored exactly as the caller passed it, separately from what
            // AddParameters records, and a later call replaces it.
            OrignalParameters = parameters;
            _statement.SqlRaw = procedureName;
            _statement.AddParameters(parameters);
            return this;
        }

        #endregion

        public override ISqlBuilder Clone()
        {
            // Only the statement is copied. OrignalParameters stays null on the clone until
            // Procedure is called on it.
            return new SqlProcedureBuilder(Name)
            {
                _statement = (RawBuildStatement)Statement.Clone()
            };
        }
    }
}
