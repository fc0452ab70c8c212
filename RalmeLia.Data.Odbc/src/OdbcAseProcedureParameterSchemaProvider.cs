/*
 * Reads a stored procedure's parameters from the ASE system catalog and builds a schema without a
 * return type. It uses the same query shape as for functions, but on objects of type P.
 */
using System.Collections.Generic;

namespace RalmeLia.Data.Odbc;

internal class OdbcAseProcedureParameterSchemaProvider : AseRoutineParameterSchemaProvider
{
    public OdbcAseProcedureParameterSchemaProvider(DataContext dataContext)
        : base(dataContext)
    {

    }

    protected override ProcedureSchema CreateParameterSchema(string name, IReadOnlyList<AdoDbParameter> adoDbParameters, IReadOnlyList<DynamicModel> dbParameters)
    {
        return new ProcedureSchema(name, adoDbParameters);
    }

    protected override string GetSchemaQuerySql(RoutineNameInfo nameInfo, ISqlGenerationHelper helper)
    {
        // A status2 of 1 maps to IN and every other value to OUT, and rows come back ordered by
        // colid.
        var sql = @"
SELECT obj.id as object_uniqueidentifier,
       col.name as parameter_name, 
       types.name as parameter_datatype, 
       case col.status2 when 1 then 'IN' else 'OUT' end as parameter_mode,
       col.prec as parameter_precision,
       col.scale as parameter_scale,
       null as parameter_defaultvalue
  FROM {0}sysobjects obj 
 INNER JOIN {0}sysusers u 
    ON obj.uid= u.uid 
  LEFT JOIN {0}syscolumns col 
    ON obj.id = col.id {1} 
  LEFT JOIN {0}systypes types 
    ON col.usertype=types.usertype
 WHERE obj.type = 'P' 
   AND obj.name = '{2}' {3}
 ORDER BY col.colid";

        var ownerSql = string.Empty;
        if (!string.IsNullOrWhiteSpace(nameInfo.Schema))
        {
            var owner = helper.RemoveDelimitIdentifier(nameInfo.Schema)?.Replace("'", "''");
            ownerSql = "AND u.name = '" + owner + "'";
        }
        var numberSql = string.Empty;
        if (nameInfo.Number > 0)
        {
            // For a numbered procedure such as proc;2, only that member's parameters are joined.
            // Because the filter is in the LEFT JOIN condition, the procedure still yields a row
            // if that member has none.
            numberSql = $" AND col.number={nameInfo.Number}";
        }
        var name = helper.RemoveDelimitIdentifier(nameInfo.Name)?.Replace("'", "''");
        var database = !string.IsNullOrWhiteSpace(nameInfo.Database) ? $"{nameInfo.Database}.." : string.Empty;
        return string.Format(sql, database, numberSql, name, ownerSql);
    }
}
