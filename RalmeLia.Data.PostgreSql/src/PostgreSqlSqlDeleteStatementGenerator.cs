/*
 * Supplies the PostgreSQL generator for delete statements, adding no behaviour and handing the
 * factory, helper and type mapper to the base generator.
 */
namespace RalmeLia.Data.PostgreSql
{
    class PostgreSqlSqlDeleteStatementGenerator : SqlDeleteStatementGenerator
    {
        public PostgreSqlSqlDeleteStatementGenerator(ISqlStatementFactory factory, ISqlGenerationHelper helper, ITypeMapper typeMapper)
            : base(factory, helper, typeMapper)
        {
        }
    }
}
