/*
 * Supplies a SQL Server function statement generator that passes factory, helper and type mapper
 * to the base unchanged.
 */
namespace RalmeLia.Data.SqlServer
{
    internal class SqlServerSqlFunctionStatementGenerator : SqlFunctionStatementGenerator
    {
        public SqlServerSqlFunctionStatementGenerator(ISqlStatementFactory factory, ISqlGenerationHelper helper, ITypeMapper typeMapper)
            : base(factory, helper, typeMapper)
        { }

    }
}
