/*
 * Supplies the catalog query that lists a DB2 function's parameters, filtered by name and schema,
 * and reports every function as returning a scalar.
 */
using System;
using System.Collections.Generic;

namespace RalmeLia.Data.DB2
{
    internal class DB2FunctionParameterSchemaProvider : DB2RoutineParameterSchemaProvider
    {
        /// <summary>
        /// The LEFT JOIN keeps a row for a function with no parameter rows, and any row whose
        /// parameter name is null gets mode 'return'. Length feeds both precision and size, and {0}
        /// takes the filter built by GetQueryString.
        /// </summary>
        private readonly string _sqlText = @"
 SELECT funcs.funcid as object_uniqueidentifier,
        parms.parmname as parameter_name, 
        parms.typename as parameter_datatype,
        case when parms.parmname is null then 'return' else 'in' end as parameter_mode,
        parms.length as parameter_precision,
        parms.scale as parameter_scale,
        null as parameter_defaultvalue,
        parms.length as parameter_size
   FROM syscat.functions funcs 
   LEFT JOIN syscat.funcparms parms
     ON funcs.specificname=parms.specificname and funcs.funcname=parms.funcname
  WHERE {0} 
  ORDER BY parms.ORDINAL";

        public DB2FunctionParameterSchemaProvider(DataContext dataContext) : base(dataContext)
        {
        }

        protected override bool IsProcedure => false;

        protected override ProcedureSchema CreateParameterSchema(string name, IReadOnlyList<AdoDbParameter> adoDbParameters, IReadOnlyList<DynamicModel> dbParameters)
        {
            return new ProcedureSchema(name, adoDbParameters, FunctionReturnType.Scalar);
        }

        protected override string GetQueryString(RoutineNameInfo nameInfo, ISqlGenerationHelper helper)
        {
            // Delimiters are stripped and single quotes doubled so the name can sit in a string
            // literal, e.g. A'B becomes 'A''B'. Both sides go through upper, so the match ignores
            // case.
            var name = helper.RemoveDelimitIdentifier(nameInfo.Name)?.Replace("'", "''");
            var queryFuncName = $"upper(funcs.funcname)=upper('{name}')";
            if (!String.IsNullOrWhiteSpace(nameInfo.Schema))
            {
                var schema = helper.RemoveDelimitIdentifier(nameInfo.Schema)?.Replace("'", "''");
                queryFuncName = $"{queryFuncName} and upper(funcs.funcschema)=upper('{schema}')";
            }
            else
            {
                // With no schema given, only functions in the session's current schema match.
                queryFuncName += " and funcs.funcschema=current_schema";
            }
            return String.Format(_sqlText, queryFuncName);
        }
    }
}
