using System.Data.Common;
using System.Linq;

namespace RalmeLia.Data.Odbc
{
    /// <summary>
    /// Generate OdbcSqlAnywhere SQL Syntax from Raw object
    /// </summary>
    internal class OdbcSqlRawStatementGenerator : SqlRawStatementGenerator
    {
        /// <summary>
        /// Initializes a new instance of the OdbcSqlRawStatementGenerator class.
        /// </summary>
		public OdbcSqlRawStatementGenerator(ISqlStatementFactory factory, ISqlGenerationHelper helper, ITypeMapper typeMapper)
            : base (factory, helper, typeMapper)
        {
        }
    }
}
