/*
 * Tells the base schema provider which HANA classes describe metadata: the columns and parameters
 * of functions and of procedures, and the columns of plain SQL. Each factory method returns a new
 * instance bound to the same data context on every call. Function and procedure parameters share
 * one return type but get separate HANA classes.
 */
namespace RalmeLia.Data.Odbc
{
    internal class OdbcHanaAdoDbSchemaProvider : AdoDbSchemaProvider
    {
        public OdbcHanaAdoDbSchemaProvider(DataContext dataContext) : base(dataContext)
        {
        }

        protected override FunctionColumnSchemaProvider CreateFunctionColumnSchemaProvider()
        {
            return new OdbcHanaFunctionColumnSchemaProvider(this._dataContext);
        }

        protected override RoutineParameterSchemaProvider CreateFunctionParameterSchemaProvider()
        {
            return new OdbcHanaFunctionParameterSchemaProvider(this._dataContext);
        }

        protected override ProcedureColumnSchemaProvider CreateProcedureColumnSchemaProvider()
        {
            return new OdbcHanaProcedureColumnSchemaProvider(this._dataContext);
        }

        protected override RoutineParameterSchemaProvider CreateProcedureParameterSchemaProvider()
        {
            return new OdbcHanaProcedureParameterSchemaProvider(this._dataContext);
        }

        protected override SqlColumnSchemaProvider CreateSqlColumnSchemaProvider()
        {
            return new OdbcHanaSqlColumnSchemaProvider(this._dataContext);
        }
    }
}
