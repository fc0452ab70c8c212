/*
 * Gives the base routine syntax parser SQL Server versions of its function and procedure schema
 * parsers, each built on this parser's DataContext.
 */
namespace RalmeLia.Data.SqlServer
{
    internal class SqlServerPbRoutineSyntaxParser : PbRoutineSyntaxParser
    {
        public SqlServerPbRoutineSyntaxParser(DataContext dataContext)
            : base(dataContext)
        { }

        protected override FunctionSchemaParser CreateFunctionSchemaParser()
        {
            return new SqlServerFunctionSchemaParser(_dataContext);
        }

        protected override ProcedureSchemaParser CreateProceudreSchemaParser()
        {
            return new SqlServerProcedureSchemaParser(_dataContext);
        }
    }
}
