/*
 * Supplies the ASE ODBC schema providers to the base schema provider, each created with this
 * provider's data context. Function and procedure parameters both go through providers derived
 * from AseRoutineParameterSchemaProvider. These differ in the catalog object type they query and
 * in how they build the parameter schema.
 */
namespace RalmeLia.Data.Odbc;

internal class OdbcAseAdoDbSchemaProvider : AdoDbSchemaProvider
{
    public OdbcAseAdoDbSchemaProvider(DataContext dataContext)
        : base(dataContext)
    {
    }

    protected override FunctionColumnSchemaProvider CreateFunctionColumnSchemaProvider()
    {
        return new OdbcAseFunctionColumnSchemaProvider(this._dataContext);
    }

    protected override RoutineParameterSchemaProvider CreateFunctionParameterSchemaProvider()
    {
        return new OdbcAseFunctionParameterSchemaProvider(this._dataContext);
    }

    protected override ProcedureColumnSchemaProvider CreateProcedureColumnSchemaProvider()
    {
        return new OdbcAseProcedureColumnSchemaProvider(this._dataContext);
    }

    protected override RoutineParameterSchemaProvider CreateProcedureParameterSchemaProvider()
    {
        return new OdbcAseProcedureParameterSchemaProvider(this._dataContext);
    }

    protected override SqlColumnSchemaProvider CreateSqlColumnSchemaProvider()
    {
        return new OdbcAseSqlColumnSchemaProvider(this._dataContext);
    }
}
