using System.Data.Common;
using System.Linq;

namespace RalmeLia.Data.Odbc
{
    /// <summary>
    /// Generate IPbCrudSqlStatement from Condition class into a Odbc Sql Text
    /// </summary>
    internal class OdbcSqlConditionStatementGenerator : SqlConditionStatementGenerator
    {
        /// <summary>
        /// Initializes a new instance of the OdbcSqlConditionStatementGenerator class.
        /// </summary>
        public OdbcSqlConditionStatementGenerator(ISqlStatementFactory factory, ISqlGenerationHelper helper, ITypeMapper typeMapper)
            : base (factory, helper, typeMapper)
        {
        }        
    }
}
