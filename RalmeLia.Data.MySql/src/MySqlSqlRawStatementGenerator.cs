/*
 * Provides the MySQL generator for raw SQL statements, with all behavior inherited from the shared
 * base.
 */
namespace RalmeLia.Data.MySql
{
    internal class MySqlSqlRawStatementGenerator : SqlRawStatementGenerator
    {
        public MySqlSqlRawStatementGenerator(ISqlStatementFactory factory, ISqlGenerationHelper helper, ITypeMapper typeMapper)
            : base(factory, helper, typeMapper)
        {
        }
    }
}
