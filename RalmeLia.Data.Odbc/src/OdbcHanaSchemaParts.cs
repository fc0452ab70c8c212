using System.Collections.Generic;
using System.Data;
using System.Threading;
using System.Threading.Tasks;

namespace RalmeLia.Data.Odbc
{
    internal class OdbcHanaUpdateSqlGenerator : OdbcUpdateSqlGeneratorBase
    {
        public OdbcHanaUpdateSqlGenerator(OdbcHanaSqlGenerationHelper sqlGenerationHelper, ITypeMapper typeMapper)
            : base(sqlGenerationHelper, typeMapper)
        {
        }
    }

    internal class OdbcHanaPbCrudSqlSyntaxParser : PbCrudSqlSyntaxParser
    {
        public OdbcHanaPbCrudSqlSyntaxParser(ISqlGenerationHelper helper, ITypeMapper typeMapper, IDataContextOptions contextOptions)
            : base(helper, typeMapper, contextOptions)
        {
        }
    }

    internal class OdbcHanaFunctionSyntaxParser : FunctionSyntaxParser
    {
        public OdbcHanaFunctionSyntaxParser(DataContext dataContext)
            : base(dataContext)
        {
        }

        /// <summary>
        /// Both the function parser and the procedure parser use the SQL Anywhere routine
        /// tokenizer.
        /// </summary>
        protected override RoutineSyntaxTokenizer GetSqlSyntaxTokenizer(string sqlText, ISqlGenerationHelper helper)
            => new OdbcSqlAnywhereRoutineSyntaxTokenizer(sqlText, helper);
    }

    internal class OdbcHanaProcedureSyntaxParser : ProcedureSyntaxParser
    {
        public OdbcHanaProcedureSyntaxParser(DataContext dataContext)
            : base(dataContext)
        {
        }

        protected override RoutineSyntaxTokenizer GetSqlSyntaxTokenizer(string sqlText, ISqlGenerationHelper helper)
            => new OdbcSqlAnywhereRoutineSyntaxTokenizer(sqlText, helper);
    }

    internal class OdbcHanaSqlColumnSchemaProvider : SqlColumnSchemaProvider
    {
        public OdbcHanaSqlColumnSchemaProvider(DataContext dataContext)
            : base(dataContext)
        {
        }
    }

    internal class OdbcHanaProcedureColumnSchemaProvider : ProcedureColumnSchemaProvider
    {
        public OdbcHanaProcedureColumnSchemaProvider(DataContext dataContext)
            : base(dataContext)
        {
        }

        /// <summary>
        /// A null reader gives a null type name; otherwise the name comes from the reader at this
        /// row's column ordinal.
        /// </summary>
        protected override string ColumnDataTypeName(DataRow row, IDataReader reader)
            => reader?.GetDataTypeName(ColumnOrdinal(row, reader));
    }

    /// <summary>
    /// Parameters of a HANA procedure or function from the SYS catalog views, in declared order.
    /// </summary>
    internal abstract class OdbcHanaRoutineParameterSchemaProvider : RoutineParameterSchemaProvider
    {
        protected OdbcHanaRoutineParameterSchemaProvider(DataContext dataContext)
            : base(dataContext)
        {
        }

        /// <summary>
        /// SYS.PROCEDURE_PARAMETERS or SYS.FUNCTION_PARAMETERS.
        /// </summary>
        protected abstract string CatalogView { get; }

        /// <summary>
        /// PROCEDURE_NAME or FUNCTION_NAME.
        /// </summary>
        protected abstract string NameColumn { get; }

        private (string, object[]) GetSchemaSql(RoutineNameInfo nameInfo, ISqlGenerationHelper helper)
        {
            // Default values are never read from the catalog; that column is always NULL.
            var sql = "SELECT SCHEMA_NAME || '.' || " + NameColumn + " AS object_uniqueidentifier, " +
                      "PARAMETER_NAME AS parameter_name, DATA_TYPE_NAME AS parameter_datatype, " +
                      "PARAMETER_TYPE AS parameter_mode, LENGTH AS parameter_precision, SCALE AS parameter_scale, " +
                      "NULL AS parameter_defaultvalue FROM " + CatalogView + " WHERE " + NameColumn + " = @name";
            // Delimiters are removed before comparison, so a delimited name such as "MyProc" is
            // compared as MyProc.
            var parameters = new List<object> { helper.RemoveDelimitIdentifier(nameInfo.Name) };
            // Without a schema the filter is by name only, so same-named routines in every schema
            // are returned together.
            if (!string.IsNullOrWhiteSpace(nameInfo.Schema))
            {
                sql += " AND SCHEMA_NAME = @schema";
                parameters.Add(helper.RemoveDelimitIdentifier(nameInfo.Schema));
            }

            // ORDER BY is added after the optional schema filter so it stays at the end of the
            // statement.
            return (sql + " ORDER BY POSITION", parameters.ToArray());
        }

        protected override IList<DynamicModel> QueryParameters(RoutineNameInfo nameInfo, ISqlGenerationHelper helper)
        {
            // The sync and async paths share GetSchemaSql, so both issue the same query with the
            // same parameters.
            var (sql, parameters) = GetSchemaSql(nameInfo, helper);
            return _dataContext.SqlExecutor.Select<DynamicModel>(sql, parameters);
        }

        protected override Task<IList<DynamicModel>> QueryParametersAsync(RoutineNameInfo nameInfo, ISqlGenerationHelper helper, CancellationToken cancellationToken)
        {
            var (sql, parameters) = GetSchemaSql(nameInfo, helper);
            return _dataContext.SqlExecutor.SelectAsync<DynamicModel>(sql, parameters, cancellationToken);
        }
    }

    internal class OdbcHanaProcedureParameterSchemaProvider : OdbcHanaRoutineParameterSchemaProvider
    {
        public OdbcHanaProcedureParameterSchemaProvider(DataContext dataContext)
            : base(dataContext)
        {
        }

        protected override string CatalogView => "SYS.PROCEDURE_PARAMETERS";

        protected override string NameColumn => "PROCEDURE_NAME";

        protected override ProcedureSchema CreateParameterSchema(string name, IReadOnlyList<AdoDbParameter> adoDbParameters, IReadOnlyList<DynamicModel> dbParameters)
            => new ProcedureSchema(name, adoDbParameters);
    }

    internal class OdbcHanaFunctionParameterSchemaProvider : OdbcHanaRoutineParameterSchemaProvider
    {
        public OdbcHanaFunctionParameterSchemaProvider(DataContext dataContext)
            : base(dataContext)
        {
        }

        protected override string CatalogView => "SYS.FUNCTION_PARAMETERS";

        protected override string NameColumn => "FUNCTION_NAME";

        /// <summary>
        /// Functions are described with FunctionReturnType.None, while procedures use the
        /// constructor without a return type.
        /// </summary>
        protected override ProcedureSchema CreateParameterSchema(string name, IReadOnlyList<AdoDbParameter> adoDbParameters, IReadOnlyList<DynamicModel> dbParameters)
            => new ProcedureSchema(name, adoDbParameters, FunctionReturnType.None);
    }
}
