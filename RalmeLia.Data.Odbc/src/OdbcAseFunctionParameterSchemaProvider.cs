/*
 * Reads a scalar function's parameters from the ASE system catalog and builds a schema that
 * records no return type.
 */
using System.Collections.Generic;

namespace RalmeLia.Data.Odbc;
internal class OdbcAseFunctionParameterSchemaProvider : AseRoutineParameterSchemaProvider
{
    public OdbcAseFunctionParameterSchemaProvider(DataContext dataContext)
        : base(dataContext)
    {

    }

    /// <summary>
    /// The catalog query gives no return type, so it is always recorded as None.
    /// </summary>
    protected override ProcedureSchema CreateParameterSchema(string name, IReadOnlyList<AdoDbParameter> adoDbParameters, IReadOnlyList<DynamicModel> dbParameters)
    {
        var returnType = FunctionReturnType.None;
        return new ProcedureSchema(name, adoDbParameters, returnType);
    }

    protected override string GetSchemaQuerySql(RoutineNameInfo nameInfo, ISqlGenerationHelper helper)
    {
        // Objects of type SF are matched by name, with optional owner and number filters. The LEFT
        // JOINs keep one row even when no syscolumns match. A status2 of 1 reads as IN and any
        // other value as OUT.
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
 WHERE obj.type = 'SF' 
   AND obj.name = '{2}' {3}
 ORDER BY col.colid";

        var ownerSql = string.Empty;
        if (!string.IsNullOrWhiteSpace(nameInfo.Schema))
        {
            // Delimiters are stripped before quotes are doubled, so [O'Neil] becomes O''Neil
            // inside the literal.
            var owner = helper.RemoveDelimitIdentifier(nameInfo.Schema)?.Replace("'", "''");
            ownerSql = "AND u.name = '" + owner + "'";
        }
        var numberSql = string.Empty;
        // The number filter sits in the join condition and is added only for positive numbers, so
        // 0 and -1 add no filter.
        if (nameInfo.Number > 0)
        {
            numberSql = $" AND col.number={nameInfo.Number}";
        }
        var name = helper.RemoveDelimitIdentifier(nameInfo.Name)?.Replace("'", "''");
        var database = !string.IsNullOrWhiteSpace(nameInfo.Database) ? $"{nameInfo.Database}.." : string.Empty;
        // The placeholders are, in order, the database prefix, the number filter, the escaped name
        // and the owner filter. For example, Database sales, Schema dbo and Name f_tax give FROM
        // sales..sysobjects and obj.name = 'f_tax' AND u.name = 'dbo'.
        return string.Format(sql, database, numberSql, name, ownerSql);
    }
}
