/*
 * Supplies a SQL Server delete statement generator whose constructor only forwards its
 * dependencies to the base.
 */
namespace RalmeLia.Data.SqlServer;

internal class SqlServerSqlDeleteStatementGenerator(ISqlStatementFactory factory, ISqlGenerationHelper helper, ITypeMapper typeMapper)
    : SqlDeleteStatementGenerator(factory, helper, typeMapper);
