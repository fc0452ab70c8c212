namespace RalmeLia.Data.DB2
{
    /// <summary>
    /// DB2 dialect: '@' parameters, double-quoted identifiers and procedures run with CALL.
    /// </summary>
    public class DB2SqlGenerationHelper : SqlGenerationHelper, ISqlGenerationHelper
    {
        public DB2SqlGenerationHelper()
        {
        }

        public DB2SqlGenerationHelper(IDataContextOptions options) : base(options)
        {
        }

        /// <summary>
        /// "p" with "@a, @b" gives "CALL p(@a, @b)"; a blank procedure is returned as given.
        /// </summary>
        public override string GenerateProcedureQuery(string procedure, string parameters)
        {
            if (string.IsNullOrWhiteSpace(procedure))
            {
                return procedure;
            }

            return "CALL " + procedure + "(" + parameters + ")";
        }
    }
}
