/*
 * Plugs Informix-specific schema helpers into the ADO schema provider; each factory override
 * returns a new Informix subclass bound to the same data context.
 */
namespace RalmeLia.Data.Informix
{
    internal class InformixAdoDbSchemaProvider : AdoDbSchemaProvider
    {
        public InformixAdoDbSchemaProvider(DataContext context) : base(context)
        {
        }

        protected override FunctionColumnSchemaProvider CreateFunctionColumnSchemaProvider()
        {
            // Calls the procedure-column factory on every invocation, so the function provider
            // gets its own procedure-column provider and reads function result columns exactly as
            // procedure result columns are read.
            return new InformixFunctionColumnSchemaProvider(_dataContext, CreateProcedureColumnSchemaProvider());
        }

        protected override RoutineParameterSchemaProvider CreateFunctionParameterSchemaProvider()
        {
            return new InformixFunctionParameterSchemaProvider(_dataContext);
        }

        protected override ProcedureColumnSchemaProvider CreateProcedureColumnSchemaProvider()
        {
            return new InformixProcedureColumnSchemaProvider(_dataContext);
        }

        protected override RoutineParameterSchemaProvider CreateProcedureParameterSchemaProvider()
        {
            return new InformixProcedureParameterSchemaProvider(_dataContext);
        }

        protected override SqlColumnSchemaProvider CreateSqlColumnSchemaProvider()
        {
            return new InformixColumnSchemaProvider(_dataContext);
        }
    }
}
