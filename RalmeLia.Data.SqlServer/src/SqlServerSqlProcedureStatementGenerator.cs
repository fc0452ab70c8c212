/*
 * Supplies a SQL Server procedure statement generator that only forwards its dependencies to the
 * base.
 */
namespace RalmeLia.Data.SqlServer;

internal class SqlServerSqlProcedureStatementGenerator(ISqlStatementFactory factory, ISqlGenerationHelper helper, ITypeMapper typeMapper)
    : SqlProcedureStatementGenerator(factory, helper, typeMapper);
