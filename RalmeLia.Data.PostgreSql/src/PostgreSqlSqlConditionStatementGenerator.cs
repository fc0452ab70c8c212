/*
 * Supplies the PostgreSQL generator for condition statements, passing the factory, helper and type
 * mapper unchanged to the base generator.
 */
namespace RalmeLia.Data.PostgreSql
{
    class PostgreSqlSqlConditionStatementGenerator : SqlConditionStatementGenerator
    {
        public PostgreSqlSqlConditionStatementGenerator(ISqlStatementFactory factory, ISqlGenerationHelper helper, ITypeMapper typeMapper)
            : base(factory, helper, typeMapper)
        {
        }
    }
}
