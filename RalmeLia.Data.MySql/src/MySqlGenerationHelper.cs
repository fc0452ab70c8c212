namespace RalmeLia.Data.MySql
{
    /// <summary>
    /// MySQL dialect: '@' parameters, identifiers quoted with backticks and procedures run with
    /// CALL.
    /// </summary>
    public class MySqlGenerationHelper : SqlGenerationHelper, ISqlGenerationHelper
    {
        public MySqlGenerationHelper()
        {
        }

        public MySqlGenerationHelper(IDataContextOptions options) : base(options)
        {
        }

        protected override string LeftDelimitIdentifier => "`";

        protected override string RightDelimitIdentifier => "`";

        /// <summary>
        /// Backslash is an escape character inside MySQL string literals, so it is doubled along
        /// with single quotes.
        /// </summary>
        public override string EscapeLiteral(string literal) => literal.Replace("\\", "\\\\").Replace("'", "''");

        /// <summary>
        /// "p" with "@a, @b" gives "call p(@a, @b)"; a blank procedure is returned as given.
        /// </summary>
        public override string GenerateProcedureQuery(string procedure, string parameters)
        {
            if (string.IsNullOrWhiteSpace(procedure))
            {
                return procedure;
            }

            return "call " + procedure + "(" + parameters + ")";
        }
    }
}
