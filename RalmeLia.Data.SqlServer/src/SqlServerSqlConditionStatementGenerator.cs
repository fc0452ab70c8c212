/*
 * Supplies a SQL Server condition statement generator that only forwards its dependencies to the
 * base.
 */
namespace RalmeLia.Data.SqlServer;

internal class SqlServerSqlConditionStatementGenerator(ISqlStatementFactory factory, ISqlGenerationHelper helper, ITypeMapper typeMapper)
    : SqlConditionStatementGenerator(factory, helper, typeMapper);
