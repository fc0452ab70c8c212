using System.Data.Common;
using System.Linq;

namespace RalmeLia.Data.Odbc
{
    /// <summary>
    /// Generate IPbCrudSqlStatement from Procedure command into a Odbc Sql Text
    /// </summary>
    internal class OdbcSqlProcedureStatementGenerator : SqlProcedureStatementGenerator
    {
        /// <summary>
        /// Initializes a new instance of the OdbcSqlProcedureStatementGenerator class.
        /// </summary>
        public OdbcSqlProcedureStatementGenerator(ISqlStatementFactory factory, ISqlGenerationHelper helper, ITypeMapper typeMapper)
            : base (factory, helper, typeMapper)
        {
        }        
    }
}
