/*
 * Wires MySQL into the ADO.NET schema layer. Each factory override wraps the inherited
 * _dataContext in a new MySQL-specific provider, so column shapes for functions, procedures and
 * ad-hoc SQL, and parameter lists for routines, all come from this folder's classes.
 */
namespace RalmeLia.Data.MySql
{
    internal class MySqlAdoDbSchemaProvider : AdoDbSchemaProvider
    {
        public MySqlAdoDbSchemaProvider(DataContext dataContext)
            : base(dataContext)
        {

        }

        /// <inheritdoc />
        protected override FunctionColumnSchemaProvider CreateFunctionColumnSchemaProvider()
        {
            return new MySqlFunctionColumnSchemaProvider(_dataContext);
        }

        /// <inheritdoc />
        protected override RoutineParameterSchemaProvider CreateFunctionParameterSchemaProvider()
        {
            // Functions and procedures share the RoutineParameterSchemaProvider return type. The
            // two concrete classes differ only in the routine_type they query and the result type
            // they attach.
            return new MySqlFunctionParameterSchemaProvider(_dataContext);
        }

        /// <inheritdoc />
        protected override ProcedureColumnSchemaProvider CreateProcedureColumnSchemaProvider()
        {
            return new MySqlProcedureColumnSchemaProvider(_dataContext);
        }

        /// <inheritdoc />
        protected override RoutineParameterSchemaProvider CreateProcedureParameterSchemaProvider()
        {
            return new MySqlProcedureParameterSchemaProvider(_dataContext);
        }

        /// <inheritdoc />
        protected override SqlColumnSchemaProvider CreateSqlColumnSchemaProvider()
        {
            return new MySqlSqlColumnSchemaProvider(_dataContext);
        }
    }
}
