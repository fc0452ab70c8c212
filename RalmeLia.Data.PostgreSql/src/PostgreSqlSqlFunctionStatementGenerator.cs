/*
 * Supplies the PostgreSQL generator for function statements, passing the factory, helper and type
 * mapper unchanged to the base generator.
 */
namespace RalmeLia.Data.PostgreSql
{
    class PostgreSqlSqlFunctionStatementGenerator : SqlFunctionStatementGenerator
    {
        public PostgreSqlSqlFunctionStatementGenerator(ISqlStatementFactory factory, ISqlGenerationHelper helper, ITypeMapper typeMapper)
            : base(factory, helper, typeMapper)
        {
        }
    }
}
