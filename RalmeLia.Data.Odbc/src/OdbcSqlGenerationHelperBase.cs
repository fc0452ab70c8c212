namespace RalmeLia.Data.Odbc
{
    /// <summary>
    /// Base of the ODBC dialects. Named '@' parameters are written in SQL and replaced by the
    /// positional ParameterPlaceholder '?' when a command runs, because ODBC binds by position.
    /// </summary>
    public abstract class OdbcSqlGenerationHelperBase : SqlGenerationHelper, ISqlGenerationHelper
    {
        protected OdbcSqlGenerationHelperBase()
        {
        }

        protected OdbcSqlGenerationHelperBase(IDataContextOptions options) : base(options)
        {
        }

        /// <summary>
        /// The positional marker ODBC binds parameters to.
        /// </summary>
        public virtual char ParameterPlaceholder => '?';

        public override bool IsParameterPlaceholder(char c) => c == ParameterPlaceholder;

        /// <summary>
        /// ODBC call escape: "p" with "?, ?" gives "{call p(?, ?)}"; a blank procedure is returned
        /// as given.
        /// </summary>
        public override string GenerateProcedureQuery(string procedure, string parameters)
        {
            if (string.IsNullOrWhiteSpace(procedure))
            {
                return procedure;
            }

            return "{call " + procedure + "(" + parameters + ")}";
        }
    }

    /// <summary>
    /// SQL Anywhere over ODBC; also the dialect of the plain ODBC data context.
    /// </summary>
    public class OdbcSqlAnywhereSqlGenerationHelper : OdbcSqlGenerationHelperBase
    {
        public OdbcSqlAnywhereSqlGenerationHelper()
        {
        }

        public OdbcSqlAnywhereSqlGenerationHelper(IDataContextOptions options) : base(options)
        {
        }
    }

    /// <summary>
    /// SAP HANA over ODBC: procedures run with CALL.
    /// </summary>
    public class OdbcHanaSqlGenerationHelper : OdbcSqlGenerationHelperBase
    {
        public OdbcHanaSqlGenerationHelper()
        {
        }

        public OdbcHanaSqlGenerationHelper(IDataContextOptions options) : base(options)
        {
        }

        public override string GenerateProcedureQuery(string procedure, string parameters)
        {
            if (string.IsNullOrWhiteSpace(procedure))
            {
                return procedure;
            }

            return "CALL " + procedure + "(" + parameters + ")";
        }
    }

    /// <summary>
    /// The ODBC statement factories also hand out the tokenizer of their dialect.
    /// </summary>
    internal interface IOdbcSqlStatementFactory
    {
        ISqlTokenizer GetSqlTokenizer(string sqlText, ISqlGenerationHelper helper);
    }
}
