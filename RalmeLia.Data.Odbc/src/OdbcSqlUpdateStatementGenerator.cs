using System.Data.Common;
using System.Linq;

namespace RalmeLia.Data.Odbc
{
    /// <summary>
    /// Generate IPbCrudSqlStatement from Update command into a Odbc Sql Text
    /// </summary>
    internal class OdbcSqlUpdateStatementGenerator : SqlUpdateStatementGenerator
    {
        #region Constructors and Destructor

        /// <summary>
        /// Initializes a new instance of the OdbcSqlUpdateStatementGenerator class.
        /// </summary>
        public OdbcSqlUpdateStatementGenerator(ISqlStatementFactory factory, ISqlGenerationHelper helper, ITypeMapper typeMapper)
            : base (factory, helper, typeMapper)
        {
        }
        
        #endregion
    }
}
