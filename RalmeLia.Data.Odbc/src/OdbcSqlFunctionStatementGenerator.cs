using System.Data.Common;
using System.Linq;

namespace RalmeLia.Data.Odbc
{
    /// <summary>
    /// Generate IPbCrudSqlStatement from Function command into a Odbc Sql Text
    /// </summary>
    internal class OdbcSqlFunctionStatementGenerator : SqlFunctionStatementGenerator
    {
        /// <summary>
        /// Initializes a new instance of the OdbcSqlFunctionStatementGenerator class.
        /// </summary>
        public OdbcSqlFunctionStatementGenerator(ISqlStatementFactory factory, ISqlGenerationHelper helper, ITypeMapper typeMapper)
            : base (factory, helper, typeMapper)
        {
        }        
    }
}
