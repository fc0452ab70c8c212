/*
 * Supplies the catalog query for a DB2 stored procedure's parameters, filtered by name and
 * optional schema. It builds a procedure schema from those parameters with no return type.
 */
using System;
using System.Collections.Generic;

namespace RalmeLia.Data.DB2
{
    internal class DB2ProcedureParameterSchemaProvider : DB2RoutineParameterSchemaProvider
    {
        /// <summary>
        /// Unlike the function query, the mode comes straight from the catalog's parm_mode. The
        /// LEFT JOIN still yields one row with null parameter columns for a procedure that has no
        /// parameters.
        /// </summary>
        private readonly string _sqlText = @"
SELECT procs.procedure_id as object_uniqueidentifier,
       parms.parmname as parameter_name, 
       parms.typename as parameter_datatype,
       parms.parm_mode as parameter_mode,
       parms.length as parameter_precision,
       parms.scale as parameter_scale,
       null as parameter_defaultvalue,
       parms.length as parameter_size
  FROM syscat.procedures procs 
  LEFT JOIN syscat.procparms parms
    ON procs.specificname=parms.specificname and procs.procname=parms.procname
 WHERE {0}
 ORDER BY parms.ORDINAL";


        public DB2ProcedureParameterSchemaProvider(DataContext dataContext) : base(dataContext)
        {
        }

        protected override bool IsProcedure => true;

        protected override ProcedureSchema CreateParameterSchema(string name, IReadOnlyList<AdoDbParameter> adoDbParameters, IReadOnlyList<DynamicModel> dbParameters)
        {
            return new ProcedureSchema(name, adoDbParameters);
        }

        protected override string GetQueryString(RoutineNameInfo nameInfo, ISqlGenerationHelper helper)
        {
            // Uses the same quoting as the function query: delimiters are removed, quotes doubled,
            // and name and schema compared through upper. Without a schema, current_schema is
            // used.
            var name = helper.RemoveDelimitIdentifier(nameInfo.Name)?.Replace("'", "''");
            var queryFuncName = $"upper(procs.procname)=upper('{name}')";
            if (!String.IsNullOrWhiteSpace(nameInfo.Schema))
            {
                var schema = helper.RemoveDelimitIdentifier(nameInfo.Schema)?.Replace("'", "''");
                queryFuncName = $"{queryFuncName} and upper(procs.procschema)=upper('{schema}')";
            }
            else
            {
                queryFuncName += " and procs.procschema=current_schema";
            }
            return String.Format(_sqlText, queryFuncName);
        }
    }
}
