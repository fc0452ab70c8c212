/*
 * Looks up Informix routine parameters in the system catalog and turns them into parameter
 * schemas. The abstract base builds a WHERE condition for the routine name and owner, resolving
 * the owner with an extra catalog query when none is given, then runs one parameter query filtered
 * by the isproc flag its subclass picks. The function subclass marks the result scalar, the
 * procedure subclass does not, and boolean parameters are remapped to varchar. The
 * procedure-column provider here only changes how result column type names are read.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace RalmeLia.Data.Informix
{
    internal class InformixFunctionParameterSchemaProvider : InformixRoutineParameterSchemaProvider
    {
        public InformixFunctionParameterSchemaProvider(DataContext dataContext) : base(dataContext)
        {
        }

        /// <summary>
        /// False makes the catalog query filter on isproc='f', i.e. functions.
        /// </summary>
        protected override bool IsProcedure
        {
            get { return false; }
        }

        protected override ProcedureSchema CreateParameterSchema(string name, IReadOnlyList<AdoDbParameter> adoDbParameters, IReadOnlyList<DynamicModel> dbParameters)
        {
            // Every function schema is built with a scalar return type, whatever the catalog rows
            // describe.
            return new ProcedureSchema(name, adoDbParameters, FunctionReturnType.Scalar);
        }
    }

    internal class InformixProcedureColumnSchemaProvider : ProcedureColumnSchemaProvider
    {
        public InformixProcedureColumnSchemaProvider(DataContext dataContext) : base(dataContext)
        {
        }

        protected override string ColumnDataTypeName(System.Data.DataRow row, System.Data.IDataReader reader)
        {
            int ordinal = ColumnOrdinal(row, reader);

            // Null when no reader is available or the ordinal is outside the reader's field range.
            if (reader != null && ordinal > -1 && ordinal < reader.FieldCount)
            {
                return reader.GetDataTypeName(ordinal);
            }

            return null;
        }
    }

    internal class InformixProcedureParameterSchemaProvider : InformixRoutineParameterSchemaProvider
    {
        public InformixProcedureParameterSchemaProvider(DataContext dataContext) : base(dataContext)
        {
        }

        protected override bool IsProcedure
        {
            // True restricts the catalog query to rows with isproc='t'.
            get { return true; }
        }

        protected override ProcedureSchema CreateParameterSchema(string name, IReadOnlyList<AdoDbParameter> adoDbParameters, IReadOnlyList<DynamicModel> dbParameters)
        {
            // Uses the overload without a return type, unlike the function subclass.
            return new ProcedureSchema(name, adoDbParameters);
        }
    }

    /// <summary>
    /// Shared catalog logic: subclasses choose procedures or functions through IsProcedure and
    /// build the final schema through CreateParameterSchema.
    /// </summary>
    internal abstract class InformixRoutineParameterSchemaProvider : RoutineParameterSchemaProvider
    {
        public InformixRoutineParameterSchemaProvider(DataContext dataContext) : base(dataContext)
        {
        }

        protected override bool SkipReturnParameter
        {
            get
            {
                // Tells the base class to leave out the return parameter; the catalog query still
                // labels attribute codes 3 and 5 as 'return'.
                return true;
            }
        }

        protected abstract bool IsProcedure { get; }

        protected override IList<DynamicModel> QueryParameters(RoutineNameInfo nameInfo, ISqlGenerationHelper helper)
        {
            string condition = GetCondition(nameInfo, helper);
            // Runs the generated SELECT and returns one dynamic row per parameter, whose values
            // are read by alias such as parameter_datatype.
            return _dataContext.SqlExecutor.Select<DynamicModel>(GetSchemaQuerySql(condition));
        }

        protected override async Task<IList<DynamicModel>> QueryParametersAsync(RoutineNameInfo nameInfo, ISqlGenerationHelper helper, CancellationToken cancellationToken)
        {
            // Owner resolution may hit the database, so the condition is awaited before the main
            // query runs.
            string condition = await GetConditionAsync(nameInfo, helper, cancellationToken);
            return await _dataContext.SqlExecutor.SelectAsync<DynamicModel>(GetSchemaQuerySql(condition), cancellationToken);
        }

        protected override (string, TypeMapping) GetParameterType(DynamicModel parameter, byte precision, byte scale)
        {
            // Reads the type name that the catalog query put in parameter_datatype.
            string dbType = parameter.GetValue<string>("parameter_datatype");
            if ("boolean".Equals(dbType, System.StringComparison.OrdinalIgnoreCase))
            {
                // Boolean parameters are described as varchar, with the mapping looked up under
                // that name; precision and scale are not consulted in this branch.
                dbType = "varchar";
                TypeMapping typeMapping = _dataContext.AdoDbSqlProvider.TypeMapper.FindMapping(dbType);
                return (dbType, typeMapping);
            }

            // Every other type name, including null, goes through the base mapping.
            return base.GetParameterType(parameter, precision, scale);
        }

        private string GetCondition(RoutineNameInfo nameInfo, ISqlGenerationHelper helper)
        {
            // Delimiters are stripped so the names can be compared as plain catalog values.
            string procedureName = helper.RemoveDelimitIdentifier(nameInfo.Name);
            string schemaOwner = helper.RemoveDelimitIdentifier(nameInfo.Schema);
            // The name test lowers both sides, so 'MyProc' matches a catalog entry 'myproc'.
            string condition = $" lower(p.procname)=lower('{EscapeLiteral(procedureName)}') ";

            if (!string.IsNullOrWhiteSpace(schemaOwner))
            {
                // An explicit owner is compared as written, without lowering.
                condition += $" and p.owner='{EscapeLiteral(schemaOwner)}' ";
            }
            else
            {
                // Without an explicit owner, one owner is picked from the catalog by case-insensitive
                // procedure name, with 'informix' as fallback when none is found.
                string checkQuery = GetCheckProcedureQuerySql(procedureName);
                string procedureOwner = _dataContext.SqlExecutor.Scalar<string>(checkQuery);

                if (string.IsNullOrWhiteSpace(procedureOwner))
                {
                    condition += " and p.owner='informix'";
                }
                else
                {
                    // Trim removes surrounding blanks from the looked-up owner before it is
                    // escaped and embedded.
                    condition += $" and p.owner='{EscapeLiteral(procedureOwner.Trim())}'";
                }
            }
            
            return condition;
        }

        /// <summary>
        /// Mirrors GetCondition step for step but awaits the owner lookup and honours the
        /// cancellation token.
        /// </summary>
        private async Task<string> GetConditionAsync(RoutineNameInfo nameInfo, ISqlGenerationHelper helper, CancellationToken cancellationToken)
        {
            string procedureName = helper.RemoveDelimitIdentifier(nameInfo.Name);
            string schemaOwner = helper.RemoveDelimitIdentifier(nameInfo.Schema);
            string condition = $" lower(p.procname)=lower('{EscapeLiteral(procedureName)}') ";

            if (!string.IsNullOrWhiteSpace(schemaOwner))
            {
                condition += $" AND p.owner='{EscapeLiteral(schemaOwner)}' ";
            }
            else
            {
                string checkQuery = GetCheckProcedureQuerySql(procedureName);
                string procedureOwner = await _dataContext.SqlExecutor.ScalarAsync<string>(checkQuery, cancellationToken);

                if (string.IsNullOrWhiteSpace(procedureOwner))
                {
                    condition += " and p.owner='informix'";
                }
                else
                {
                    condition += $" and p.owner='{EscapeLiteral(procedureOwner.Trim())}'";
                }
            }

            return condition;
        }

        private string GetSchemaQuerySql(string condition)
        {
            // One row per parameter: the LEFT JOINs keep a routine with no parameter rows as a
            // single row with null parameter columns. The type name prefers the extended-type
            // table (mode 'B') and otherwise maps paramtype codes, with any unlisted code becoming
            // 'row'. Scale is always 0 and the default value always null.
            string querySql = @"
select p.procid as object_uniqueidentifier, 
       c.paramname as parameter_name,
       nvl(t.name, case c.paramtype
                   when 0 then trim('char')
                   when 1 then trim('smallint')
                   when 2 then trim('integer')
                   when 3 then trim('float')
                   when 4 then trim('smallfloat')
                   when 5 then trim('decimal')
                   when 6 then trim('serial')
                   when 7 then trim('date')
                   when 8 then trim('money')
                   when 9 then trim('null')
                   when 10 then trim('datetime')
                   when 11 then trim('byte')
                   when 12 then trim('text')
                   when 13 then trim('varchar')
                   when 14 then trim('interval')
                   when 15 then trim('nchar')
                   when 16 then trim('nvarchar')
                   when 17 then trim('int8')
                   when 18 then trim('serial8')
                   when 19 then trim('set')
                   when 20 then trim('multiset')
                   when 21 then trim('list')
                   when 22 then trim('row')
                   when 23 then trim('collection')
                   when 40 then trim('lvarchar')
                   when 41 then trim('blob')
                   when 43 then trim('lvarchar')
                   when 45 then trim('boolean')
                   when 52 then trim('bigint')
                   when 53 then trim('bigserial')
                   when 2061 then trim('idssecuritylabel')
                   ELSE trim('row') end) as parameter_datatype,
       case c.paramattr
            when 1 then trim('input')
            when 2 then trim('inout')
            when 3 then trim('return')
            when 4 then trim('out')
            when 5 then trim('return')
            ELSE trim('unknown') end as parameter_mode,
       paramlen as parameter_precision, 
       0 as parameter_scale,
       nvl(null, null) as parameter_defaultvalue,
       'f' as type 
  from sysprocedures p
  LEFT JOIN sysproccolumns c ON p.procid=c.procid
  LEFT JOIN sysxtdtypes t ON c.paramxid = t.extended_id AND t.mode = 'B'";

            // The trailing {0} is a format placeholder that receives the name and owner condition;
            // the isproc value picks procedures or functions.
            querySql = IsProcedure
                      ? querySql + " where isproc='t' and {0};"
                      : querySql + " where isproc='f' and {0};";

            // Example: the condition " lower(p.procname)=lower('p1')  and p.owner='informix'"
            // lands after "where isproc='t' and " when IsProcedure is true.
            return string.Format(querySql, condition);
        }

        private string GetCheckProcedureQuerySql(string procedureName)
        {
            // Case-insensitive name match, like the lower() comparison in the main query;
            // several rows are possible, and Scalar takes the first.
            return $" select owner from sysprocedures where lower(procname)=lower('{EscapeLiteral(procedureName)}')";
        }

        private static string EscapeLiteral(string value)
        {
            // Doubles each single quote so the value fits inside a quoted SQL literal, e.g. a'b
            // becomes a''b; null stays null.
            return value?.Replace("'", "''");
        }
    }
}
