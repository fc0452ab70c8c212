/*
 * Resolves ASE routine parameters by running a catalog query that each subclass builds in
 * GetSchemaQuerySql, in both sync and async forms, through the data context's SQL executor.
 * Routine names keep their group number in the full name. Each parameter's type mapping from the
 * base lookup is then narrowed by precision and scale.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace RalmeLia.Data.Odbc;

internal abstract class AseRoutineParameterSchemaProvider : RoutineParameterSchemaProvider
{
    public AseRoutineParameterSchemaProvider(DataContext dataContext)
        : base(dataContext)
    {
    }

    protected abstract string GetSchemaQuerySql(RoutineNameInfo nameInfo, ISqlGenerationHelper helper);

    protected override IList<DynamicModel> QueryParameters(RoutineNameInfo nameInfo, ISqlGenerationHelper helper)
    {
        var sql = this.GetSchemaQuerySql(nameInfo, helper);
        return this._dataContext.SqlExecutor.Select<DynamicModel>(sql);
    }

    protected override Task<IList<DynamicModel>> QueryParametersAsync(RoutineNameInfo nameInfo, ISqlGenerationHelper helper, CancellationToken cancellationToken)
    {
        var sql = this.GetSchemaQuerySql(nameInfo, helper);
        return this._dataContext.SqlExecutor.SelectAsync<DynamicModel>(sql, cancellationToken);
    }

    protected override (string, TypeMapping) GetParameterType(DynamicModel parameter, byte precision, byte scale)
    {
        var (dataTypeName, mapping) = base.GetParameterType(parameter, precision, scale);
        mapping = this.ChangeMappingType(mapping, precision, scale);
        return (dataTypeName, mapping);
    }

    protected override RoutineNameInfo ParseName(string procedureName)
    {
        var parseName = base.ParseName(procedureName);
        // Any Number above -1 is appended after a semicolon, so proc with Number 2 gets FullName
        // proc;2, while a Number of -1 leaves the parsed name as it is.
        if (parseName.Number > -1)
        {
            parseName.FullName = $"{parseName.FullName};{parseName.Number}";
        }
        return parseName;
    }

    /// <summary>
    /// Only decimal mappings other than money and smallmoney change. A null mapping becomes object
    /// and falls through unchanged, so DbTypeName is never read on null. With scale above 0,
    /// precision 6 gives float, 12 gives double and 20 stays decimal. With scale 0, 4 gives short,
    /// 9 gives int, 18 gives long and 19 stays decimal. The chosen CLR type is then resolved again
    /// through the type mapper.
    /// </summary>
    private TypeMapping ChangeMappingType(TypeMapping mapping, byte precision, byte scale)
    {
        var clrType = mapping?.ClrType ?? typeof(object);
        if (clrType == typeof(decimal) && !"money".Equals(mapping.DbTypeName, StringComparison.OrdinalIgnoreCase) && !"smallmoney".Equals(mapping.DbTypeName, StringComparison.OrdinalIgnoreCase))
        {
            if (scale > 0)
            {
                if (precision <= 7)
                {
                    clrType = typeof(float);
                }
                else if (precision <= 15)
                {
                    clrType = typeof(double);
                }
            }
            else
            {
                if (precision <= 4)
                {
                    clrType = typeof(short);
                }
                else if (precision <= 9)
                {
                    clrType = typeof(int);
                }
                else if (precision <= 18)
                {
                    clrType = typeof(long);
                }
            }

            return this._dataContext.AdoDbSqlProvider.TypeMapper.FindMapping(clrType);
        }
        return mapping;
    }
}
