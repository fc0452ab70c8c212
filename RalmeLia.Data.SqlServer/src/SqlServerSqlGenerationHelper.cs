namespace RalmeLia.Data.SqlServer
{
    /// <summary>
    /// SQL Server dialect: '@' parameters, identifiers in square brackets, GO between batches and
    /// procedures run with EXEC.
    /// </summary>
    public class SqlServerSqlGenerationHelper : SqlGenerationHelper, ISqlGenerationHelper
    {
        public SqlServerSqlGenerationHelper()
        {
        }

        public SqlServerSqlGenerationHelper(IDataContextOptions options) : base(options)
        {
        }

        protected override string LeftDelimitIdentifier => "[";

        protected override string RightDelimitIdentifier => "]";

        public override string BatchTerminator => "GO";

        /// <summary>
        /// "p" with "@a, @b" gives "EXEC p @a, @b"; a blank procedure is returned as given.
        /// </summary>
        public override string GenerateProcedureQuery(string procedure, string parameters)
        {
            if (string.IsNullOrWhiteSpace(procedure))
            {
                return procedure;
            }

            return string.IsNullOrWhiteSpace(parameters) ? "EXEC " + procedure : "EXEC " + procedure + " " + parameters;
        }

        /// <summary>
        /// Takes brackets or double quotes off a name.
        /// </summary>
        public override string RemoveDelimitIdentifier(string objectName)
        {
            if (!TryRemoveDelimitIdentifier(objectName, LeftDelimitIdentifier, RightDelimitIdentifier, out var result))
            {
                TryRemoveDelimitIdentifier(objectName, "\"", "\"", out result);
            }
            return result;
        }
    }
}
