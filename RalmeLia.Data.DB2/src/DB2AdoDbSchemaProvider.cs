/*
 * Builds the DB2 version of each schema component the base ADO schema provider asks for, passing
 * each one the same data context. The function column provider is built around a fresh procedure
 * column provider.
 */
using System.Data.SqlTypes;
using System.Data.Common;
using System.Runtime.CompilerServices;

namespace RalmeLia.Data.DB2
{
    internal class DB2AdoDbSchemaProvider : AdoDbSchemaProvider
    {
        public DB2AdoDbSchemaProvider(DataContext context) : base(context)
        {
        }
        protected override FunctionColumnSchemaProvider CreateFunctionColumnSchemaProvider()
        {
            // Each call creates a new procedure column provider, and the function provider
            // forwards its column-schema requests to it.
            return new DB2FunctionColumnSchemaProvider(_dataContext, CreateProcedureColumnSchemaProvider());
        }

        protected override RoutineParameterSchemaProvider CreateFunctionParameterSchemaProvider()
        {
            return new DB2FunctionParameterSchemaProvider(_dataContext);
        }

        protected override ProcedureColumnSchemaProvider CreateProcedureColumnSchemaProvider()
        {
            return new DB2ProcedureColumnSchemaProvider(_dataContext);
        }

        protected override RoutineParameterSchemaProvider CreateProcedureParameterSchemaProvider()
        {
            return new DB2ProcedureParameterSchemaProvider(_dataContext);
        }

        protected override SqlColumnSchemaProvider CreateSqlColumnSchemaProvider()
        {
            return new DB2ColumnSchemaProvider(_dataContext);
        }
    }
}
