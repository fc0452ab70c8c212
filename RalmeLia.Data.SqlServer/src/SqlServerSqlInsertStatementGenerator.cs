/*
 * Supplies a SQL Server insert statement generator that only forwards its dependencies to the
 * base.
 */
namespace RalmeLia.Data.SqlServer;

internal class SqlServerSqlInsertStatementGenerator(ISqlStatementFactory factory, ISqlGenerationHelper helper, ITypeMapper typeMapper)
    : SqlInsertStatementGenerator(factory, helper, typeMapper);
