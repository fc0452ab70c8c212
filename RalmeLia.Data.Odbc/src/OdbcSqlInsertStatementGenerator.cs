using System.Data.Common;
using System.Linq;

namespace RalmeLia.Data.Odbc
{
    /// <summary>
    /// Generate IPbCrudSqlStatement from Insert command into a Odbc Sql Text
    /// </summary>
    internal class OdbcSqlInsertStatementGenerator : SqlInsertStatementGenerator
    {
        /// <summary>
        /// Initializes a new instance of the OdbcSqlInsertStatementGenerator class.
        /// </summary>
        public OdbcSqlInsertStatementGenerator(ISqlStatementFactory factory, ISqlGenerationHelper helper, ITypeMapper typeMapper)
            : base (factory, helper, typeMapper)
        {
        }        
    }
}
