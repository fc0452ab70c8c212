using System.Data.Common;
using System.Linq;

namespace RalmeLia.Data.Odbc
{
    /// <summary>
    /// Generate IPbCrudSqlStatement from Delete command into a Odbc Sql Text
    /// </summary>
    internal class OdbcSqlDeleteStatementGenerator : SqlDeleteStatementGenerator
    {
        /// <summary>
        /// Initializes a new instance of the OdbcSqlDeleteStatementGenerator class.
        /// </summary>
        public OdbcSqlDeleteStatementGenerator(ISqlStatementFactory factory, ISqlGenerationHelper helper, ITypeMapper typeMapper)
            : base (factory, helper, typeMapper)
        {
        }
    }
}
