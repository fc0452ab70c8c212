/*
 * Supplies a SQL Server update statement generator that only forwards its dependencies to the
 * base.
 */
namespace RalmeLia.Data.SqlServer;

internal class SqlServerSqlUpdateStatementGenerator(ISqlStatementFactory factory, ISqlGenerationHelper helper, ITypeMapper typeMapper)
    : SqlUpdateStatementGenerator(factory, helper, typeMapper);
