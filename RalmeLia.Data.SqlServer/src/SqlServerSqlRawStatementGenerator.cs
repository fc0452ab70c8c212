/*
 * Supplies a SQL Server raw statement generator that only forwards its dependencies to the base.
 */
namespace RalmeLia.Data.SqlServer;

internal class SqlServerSqlRawStatementGenerator(ISqlStatementFactory factory, ISqlGenerationHelper helper, ITypeMapper typeMapper)
    : SqlRawStatementGenerator(factory, helper, typeMapper);
