/*
 * SQL Server function schema parser that adds nothing to the base parser, passing its DataContext
 * straight through.
 */
namespace RalmeLia.Data.SqlServer
{
    internal class SqlServerFunctionSchemaParser : FunctionSchemaParser
    {
        public SqlServerFunctionSchemaParser(DataContext dataContext)
            : base(dataContext)
        {
        }
    }
}
