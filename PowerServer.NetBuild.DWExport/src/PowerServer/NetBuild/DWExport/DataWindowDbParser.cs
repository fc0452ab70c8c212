/*
 * Looks up DataWindow column types, database default values, crosstab columns and stored-procedure
 * parameters by running the DataWindow's SQL against one of the registered schema providers.
 * ParseAsync ranks the providers by scope, builds a SQL builder with the chosen provider, then
 * parses procedure parameters and column types with it. The instance field _canSwitchDb is reset
 * at the start of each call. While it is still true, a failure moves on to the next untried
 * provider. Once a schema query succeeds or a procedure provider is fixed, the flag turns false,
 * and any later error is logged and the metadata's Status is set to Error.
 */
using Microsoft.Extensions.Logging;
using RalmeLia.Data;
using System.Text.RegularExpressions;

namespace PowerServer.NetBuild.DWExport;

public class DataWindowDbParser : IDataWindowDbParser
{
    /// <summary>
    /// True while a failure may still be retried on another provider; set to false as soon as a
    /// schema query has succeeded or a procedure has fixed its provider, which ends the retry loop
    /// in ParseAsync.
    /// </summary>
    private bool _canSwitchDb = true;
    /// <summary>
    /// Name of the table that holds the columns returned by the whole SELECT or procedure call; it
    /// is also the key under which that result is cached in tableDic.
    /// </summary>
    private const string SQLDEFAULTTABLENAME = "@@@@@@";
    /// <summary>
    /// One entry per injected provider, each paired with its own SqlSchemaAnalyze and an Id used to
    /// track which providers were already tried.
    /// </summary>
    private readonly IList<DbSchemaProviderItem> _dbSchemaProviders = [];
    private readonly ILogger _logger;
    public DataWindowDbParser(IEnumerable<IDbSchemaProvider> dbSchemaProviders, ILogger logger)
    {
        this._logger = logger;
        foreach (var item in dbSchemaProviders)
        {
            _dbSchemaProviders.Add(new DbSchemaProviderItem(item, new SqlSchemaAnalyze(item)));
        }
    }

    public async Task<IDWMetadata> ParseAsync(IDWMetadata dwMetadata, CancellationToken cancellationToken)
    {
        // SQL with no providers stops the parse by throwing; this check sits outside the try, so
        // it is not turned into an Error status.
        if (!string.IsNullOrWhiteSpace(dwMetadata.DwSelectSqlText) && _dbSchemaProviders.Count == 0)
        {
            throw new ParseStopException(Lang.DATAWINDOW_PARSER_DB_ERROR);
        }
        try
        {
            // No SQL and not a procedure means there is nothing to look up, so the metadata counts
            // as completed.
            if (string.IsNullOrWhiteSpace(dwMetadata.DwSelectSqlText) && !dwMetadata.IsProcedure)
            {
                ((DWMetadata)dwMetadata).Status = DWStatus.DBCompleted;
                return dwMetadata;
            }
            // Collects the Ids already tried, so GetDbSchemaProvider never returns the same
            // provider twice within one call.
            var usedDbList = new List<string>();
            _canSwitchDb = true;
            DbSchemaProviderItem? schemaProviderItemm;
            // For procedures, prefer the first ranked provider that can return the procedure's
            // parameter schema, and fall back to the best-ranked one; switching is then turned
            // off, so a procedure is never retried on another provider.
            if (dwMetadata.IsProcedure)
            {
                schemaProviderItemm = await GetProcedureDbSchemaProvider(dwMetadata, cancellationToken);
                if (schemaProviderItemm == null)
                {
                    schemaProviderItemm = GetDbSchemaProvider(dwMetadata, usedDbList);
                }
                _canSwitchDb = false;
            }
            else
            {
                schemaProviderItemm = GetDbSchemaProvider(dwMetadata, usedDbList);
            }
            // Happens when no provider's scope matches the metadata's Package or Target and none
            // accepts any scope.
            if (schemaProviderItemm == null)
            {
                throw new Exception(Lang.DATAWINDOW_DB_PARSER_DBSCHEMANULL_ERROR);
            }
            // Runs once on success; on failure with switching still allowed, it takes the next
            // untried provider and rebuilds everything from the SQL text.
            do
            {
                try
                {
                    var sqlBuilder = schemaProviderItemm.SchemaAnalyze.GetSqlBuilder(dwMetadata.DwSelectSqlText!, dwMetadata.IsProcedure, dwMetadata.DwTableArguments);
                    if (!cancellationToken.IsCancellationRequested && dwMetadata.IsProcedure)
                    {
                        await ParseProcedureParameterAsync(dwMetadata, sqlBuilder, schemaProviderItemm, cancellationToken);
                        _canSwitchDb = false;
                    }
                    if (!cancellationToken.IsCancellationRequested)
                    {
                        await AnalyzeColumnTypeByDbSchema(dwMetadata, sqlBuilder!, schemaProviderItemm, cancellationToken);
                    }
                    ((DWMetadata)dwMetadata).Status = DWStatus.DBCompleted;
                    // Success ends the loop.
                    _canSwitchDb = false;
                }
                catch (Exception exc)
                {
                    // Only failures that happen before any provider was committed are retried; the
                    // rest are rethrown to the outer catch.
                    if (_canSwitchDb)
                    {
                        schemaProviderItemm = GetDbSchemaProvider(dwMetadata, usedDbList);
                        if (schemaProviderItemm == null)
                        {
                            throw exc;
                        }
                    }
                    else
                    {
                        throw exc;
                    }

                }

            } while (_canSwitchDb);

        }
        catch (Exception ex)
        {
            // After cancellation the error is swallowed: the status is left as it was, nothing is
            // logged, and the metadata is returned.
            if (!cancellationToken.IsCancellationRequested)
            {
                ((DWMetadata)dwMetadata).Status = DWStatus.Error;
                DWConverterLogger.Log(_logger, new DWLogMessage(LogLevel.Error, dwMetadata) { Message = ex.Message });
            }
        }
        return dwMetadata;
    }

    /// <summary>
    /// Candidates are untried providers whose scope path equals the metadata's Package or Target,
    /// or that accept any scope. The lowest Order wins, and because OrderBy is stable, ties keep
    /// registration order. For example, a "pbl" provider for the package (Order 1) is chosen before
    /// an any-scope provider (Order 3). Returns null once every candidate has been used.
    /// </summary>
    private DbSchemaProviderItem? GetDbSchemaProvider(IDWMetadata metadata, List<string> usedDbList)
    {
        var dbSchemaProvider = _dbSchemaProviders.Where(x =>
        {
            if (!usedDbList.Contains(x.Id) && (x.SchemaProvider.Scope.ScopePath.Equals(metadata.Package)
                || x.SchemaProvider.Scope.ScopePath.Equals(metadata.Target) || x.SchemaProvider.Scope.AnyScope))
            {
                return true;
            }
            return false;
        }).OrderBy(x => x.Order).FirstOrDefault();

        if (dbSchemaProvider != null)
        {
            usedDbList.Add(dbSchemaProvider.Id);
        }

        return dbSchemaProvider;
    }
    /// <summary>
    /// 找到DW出来中所有使用的表列类型。
    /// </summary>
    /// <param name="dWMetadata"></param>
    /// <param name="sqlBuilder"></param>
    /// <param name="schemaProviderItem"></param>
    /// <param name="cancellationToken"></param>
    private async Task<IDWMetadata> AnalyzeColumnTypeByDbSchema(IDWMetadata dWMetadata, ISqlBuilder sqlBuilder, DbSchemaProviderItem schemaProviderItem, CancellationToken cancellationToken)
    {
        // A DataWindow with no data, computed or report columns has nothing to type.
        if (dWMetadata.Columns.Count == 0 && dWMetadata.ComputeColumns.Count == 0 && dWMetadata.ReportColumns.Count == 0)
        {
            return dWMetadata;
        }
        // Case-insensitive cache for this call only, so the crosstab pass and the column pass
        // share a single query of the SQL's result schema.
        var tableDic = new Dictionary<string, DBTableSchema>(StringComparer.OrdinalIgnoreCase);

        // Crosstab DataWindows first rebuild Columns from the query result; this also caches that
        // result, which GetTableSchemaFromSqlAsync below reuses.
        if (dWMetadata.Style == DwStyle.Crosstab)
        {
            await AddCrosstabColumnsAsync(dWMetadata, sqlBuilder, schemaProviderItem.SchemaAnalyze, tableDic: tableDic, cancellationToken);
            _canSwitchDb = false;
        }
        var index = 0;
        // Default values are fetched once per call and searched for each column below.
        var defaultValueColumns = await schemaProviderItem.SchemaProvider.GetDefaultValueColumnsAsync(cancellationToken);
        var dBTableSchema = await GetTableSchemaFromSqlAsync(sqlBuilder, (DWMetadata)dWMetadata, schemaProviderItem.SchemaAnalyze, tableDic: tableDic, cancellationToken);
        _canSwitchDb = false;

        // Columns are matched to the result by position: the nth DataWindow column takes the nth
        // result column. index advances for every entry, so with 3 columns and 2 result columns
        // the third column keeps its type.
        foreach (var dWCol in dWMetadata.Columns)
        {
            if (dWCol is DWColumnMetadata columnMeta)
            {
                cancellationToken.ThrowIfCancellationRequested();
                if (index <= dBTableSchema.Columns.Count - 1)
                {

                    var columnSchema = dBTableSchema.Columns[index];
                    if (columnSchema != null && !string.IsNullOrWhiteSpace(columnSchema.Name))
                    {
                        UpdateDWColumnType(columnSchema, columnMeta, schemaProviderItem.SchemaAnalyze, true);
                    }
                    // Only plain table columns that have both a table and a column name look up a
                    // database default.
                    if (!columnMeta.IsDwCompute
                        && !columnMeta.IsSqlCompute
                        && !columnMeta.IsDwReport
                        && defaultValueColumns.Count > 0
                        && !string.IsNullOrWhiteSpace(columnMeta.TableName)
                        && !string.IsNullOrWhiteSpace(columnMeta.ColumnName))
                    {
                        Predicate<DBColumnSchema> match;
                        // With a schema on the column, the match must also have the same schema;
                        // without one, table and column name are enough. Comparison ignores case,
                        // and the first match wins.
                        if (!string.IsNullOrWhiteSpace(columnMeta.TableSchema))
                        {
                            match = x => !string.IsNullOrWhiteSpace(x.TableSchema) && x.TableSchema.Equals(columnMeta.TableSchema, StringComparison.OrdinalIgnoreCase)
                            && x.TableName.Equals(columnMeta.TableName, StringComparison.OrdinalIgnoreCase) && x.Name.Equals(columnMeta.ColumnName, StringComparison.OrdinalIgnoreCase);

                        }
                        else
                        {
                            match = x => x.TableName.Equals(columnMeta.TableName, StringComparison.OrdinalIgnoreCase) && x.Name.Equals(columnMeta.ColumnName, StringComparison.OrdinalIgnoreCase);
                        }

                        var defValueColumn = defaultValueColumns.FirstOrDefault(x => match(x));
                        if (defValueColumn != null)
                        {
                            columnMeta.DbDefaultValue = defValueColumn.DefaultValue;
                        }
                    }
                }
            }
            index++;
        }
        return dWMetadata;
    }
    /// <summary>
    /// 添加交叉报表列信息
    /// </summary>
    /// <param name="dWMetadata"></param>
    /// <param name="sqlBuilder"></param>
    /// <param name="schemaAnalyze"></param>
    /// <param name="tableDic"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    private async Task AddCrosstabColumnsAsync(IDWMetadata dWMetadata, ISqlBuilder sqlBuilder, SqlSchemaAnalyze schemaAnalyze, IDictionary<string, DBTableSchema> tableDic, CancellationToken cancellationToken)
    {
        // Queries the result schema once and caches it, so the later column pass reuses it.
        var sqlTable = await GetSqlBuilerTableSchemaAsync(sqlBuilder, (DWMetadata)dWMetadata, schemaAnalyze, cancellationToken);
        tableDic.Add(sqlTable.Name, sqlTable);

        // Columns is rebuilt in place, which needs it to be a List<DWColumnMetadata>.
        var old = dWMetadata.Columns as List<DWColumnMetadata>;
        var tempColumns = new List<DWColumnMetadata>(old!);
        old!.Clear();
        var addDwColumns = new List<DWColumnMetadata>();
        // The new order follows the result columns. Each result column is matched to an existing
        // column by ColumnAlias, then DbName, then ColumnName, ignoring case. A matched column is
        // removed from tempColumns so it is used only once, and existing columns that match
        // nothing drop out of Columns.
        foreach (var columnSchema in sqlTable.Columns)
        {
            var column = tempColumns.FirstOrDefault(x => !string.IsNullOrWhiteSpace(x.ColumnAlias) && x.ColumnAlias.Equals(columnSchema.Name, StringComparison.OrdinalIgnoreCase));
            if (column == null)
            {
                column = tempColumns.FirstOrDefault(x => !string.IsNullOrWhiteSpace(x.DbName) && x.DbName.Equals(columnSchema.Name, StringComparison.OrdinalIgnoreCase));
                if (column == null)
                {
                    column = tempColumns.FirstOrDefault(x => x.ColumnName.Equals(columnSchema.Name, StringComparison.OrdinalIgnoreCase));
                }
            }

            if (column == null)
            {
                // An unnamed result column becomes "Compute" before illegal class-name characters
                // are replaced; type names come straight from the schema.
                column = new DWColumnMetadata(NameUtils.ReplaceIllegalClassName(string.IsNullOrEmpty(columnSchema.Name) ? "Compute" : columnSchema.Name))
                {
                    ColumnName = columnSchema.Name,
                    DwName = columnSchema.Name,
                    Type = columnSchema.Type,
                    TypeName = columnSchema.Type.Name,
                    DwTypeName = columnSchema.Type.Name,
                    DbTypeName = columnSchema.DbType
                };
                addDwColumns.Add(column);
                old.Add(column);
            }
            else
            {
                old.Add(column);
                tempColumns.Remove(column);
            }
        }
        // Only the newly created columns are renamed, so that they don't clash with existing
        // column names.
        HandelCrosstabColumnName(dWMetadata, addDwColumns);
    }
    private async Task<DBTableSchema> GetTableSchemaFromSqlAsync(ISqlBuilder sqlBuilder, DWMetadata dWMetadata, SqlSchemaAnalyze schemaAnalyze, IDictionary<string, DBTableSchema> tableDic, CancellationToken cancellationToken)
    {
        if (sqlBuilder != null)
        {
            // Returns the result already cached by the crosstab pass instead of querying again.
            if (!tableDic.TryGetValue(SQLDEFAULTTABLENAME, out DBTableSchema? sqlTable))
            {
                sqlTable = await GetSqlBuilerTableSchemaAsync(sqlBuilder, dWMetadata, schemaAnalyze, cancellationToken);
                tableDic.Add(sqlTable.Name, sqlTable);
                _canSwitchDb = false;
            }
            return sqlTable;
        }
        return null!;
    }
    private async Task<DBTableSchema> GetSqlBuilerTableSchemaAsync(ISqlBuilder sqlBuilder, DWMetadata dWMetadata, SqlSchemaAnalyze schemaAnalyze, CancellationToken cancellationToken)
    {
        cancellationToken.ThrowIfCancellationRequested();
        IReadOnlyList<DBColumnSchema> columnSchemas;
        // A failed procedure schema query yields no columns, so no column types are updated. A
        // failed SELECT query propagates instead, and ParseAsync may then retry it on another
        // provider.
        if (sqlBuilder.SqlType == SqlStatementType.Procedure)
        {

            try
            {
                columnSchemas = await schemaAnalyze.GetProcedureOrFunctionColumnSchemaAsync(sqlBuilder, dWMetadata.PbArguments, cancellationToken);
            }
            catch (Exception)
            {
                columnSchemas = [];
            }

        }
        else
        {
            columnSchemas = await schemaAnalyze.GetSqlColumnSchemAsync(sqlBuilder, dWMetadata.PbArguments, cancellationToken);
        }
        return new DBTableSchema(SQLDEFAULTTABLENAME, "#")
        {
            Columns = [.. columnSchemas]
        };
    }
    /// <summary>
    /// Ink picture columns always get the InkPicture type and are nullable, whatever the schema
    /// says. Other columns take their CLR type, database type name, nullability and identity from
    /// the schema, and throw when the schema has no type name. The message names the column when
    /// its name is known.
    /// </summary>
    private void UpdateDWColumnType(DBColumnSchema columnSchema, DWColumnMetadata columnMeta, SqlSchemaAnalyze schemaAnalyze, bool isSchemaFromSql)
    {
        if (columnSchema == null && !columnMeta.IsDwInkPicture)
        {
            return;
        }
        Type type = null!;
        string dwType = string.Empty;
        bool isNullable;
        if (columnMeta.IsDwInkPicture)
        {
            type = typeof(DallaVo.Data.InkPicture);
            dwType = columnMeta.Type?.Name!;
            isNullable = true;
        }
        else
        {
            dwType = columnSchema.Type.Name;
            type = columnSchema.Type;
            columnMeta.DbTypeName = columnSchema.DbType;
            //获取数据映射的datawindow column type类型
            var typeInfo = schemaAnalyze.GetTypeInfo(columnSchema.DbType);
            // A database type with no mapping leaves IsAssignDwColumnTypeName false.
            columnMeta.IsAssignDwColumnTypeName = typeInfo?.IsAssignTypeName ?? false;
            if (string.IsNullOrEmpty(dwType))
            {
                var errorMsg = Lang.DATAWINDOW_DB_PARSER_COLUMN_UNKNOWN_ERROR;
                if (!string.IsNullOrWhiteSpace(columnSchema.Name))
                {
                    errorMsg = string.Format(Lang.DATAWINDOW_DB_PARSER_COLUMN_UNKNOWN_ERROR1, columnSchema.Name);
                }
                throw new Exception(errorMsg);
            }
            isNullable = columnSchema.IsNullable;
            columnMeta.IsDbIdentity = columnSchema.IsIdentity;
        }
        columnMeta.TypeName = dwType;
        columnMeta.Type = type;
        columnMeta.Nullable = isNullable;

        // DateTime and DateTime? columns that have a database type name always set
        // IsAssignDwColumnTypeName, overriding the mapped value above.
        if (columnMeta.DwClrType != null)
        {
            if (columnMeta.DwClrType == typeof(DateTime) || Nullable.GetUnderlyingType(columnMeta.DwClrType) == typeof(DateTime))
            {
                if (!string.IsNullOrWhiteSpace(columnMeta.DbTypeName))
                {
                    columnMeta.IsAssignDwColumnTypeName = true;
                }
            }
        }
    }
    /// <summary>
    /// Replaces the SQL text with the bare procedure name. It then builds one cursor entry per "ref
    /// cursor" parameter, plus a single "Parameters" entry with position -1 that holds the
    /// comma-joined argument list.
    /// </summary>
    private async Task ParseProcedureParameterAsync(IDWMetadata dWMetadata, ISqlBuilder sqlBuilder, DbSchemaProviderItem schemaProviderItem, CancellationToken cancellationToken)
    {
        ((DWMetadata)dWMetadata).DwSelectSqlText = schemaProviderItem.SchemaAnalyze.GetProcedureName(sqlBuilder);
        var procParmList = new List<DWProcedureParameter>();
        var tempParams = new List<string>();
        var outInputParams = await schemaProviderItem.SchemaAnalyze.GetProcedureOrFunctionParameterSchemaAsync(sqlBuilder, cancellationToken);
        var duplicateDic = GetDuplicateParamter(sqlBuilder);
        // Each used ADO parameter adds its literal value, with escape characters trimmed, or a
        // ":name" placeholder when it has no value. When GetDuplicateParamter maps it to a repeat,
        // that repeat's placeholder follows right after.
        foreach (var kv in sqlBuilder.UsedParameters)
        {
            if (cancellationToken.IsCancellationRequested)
            {
                break;
            }
            if (kv.Value is AdoDbParameter parameter)
            {
                string str;
                if (parameter.Value != null)
                {
                    str = parameter.Value.ToString()!.TrimEscapeCharacter();
                }
                else
                {
                    str = $":{kv.Value.Name}";
                }
                tempParams.Add(str);
                if (duplicateDic.TryGetValue(kv.Value, out ISqlParameter? dupParameter))
                {
                    tempParams.Add($":{dupParameter.Name}");
                }
            }
        }
        if (outInputParams != null)
        {
            for (int index = 0; index < outInputParams.Count; index++)
            {
                if (cancellationToken.IsCancellationRequested)
                {
                    break;
                }
                // Cursor parameters are found by their "ref cursor" type text and inserted at
                // their declared position, or appended past the end. For example, used [":a",
                // ":b"] with key ":c" at index 1 gives ":a, :c, :b".
                if ("ref cursor".Equals(outInputParams[index].Value, StringComparison.OrdinalIgnoreCase))
                {
                    if (index >= tempParams.Count)
                    {
                        tempParams.Add(outInputParams[index].Key);
                    }
                    else
                    {
                        tempParams.Insert(index, outInputParams[index].Key);
                    }
                    // The stored database name drops a leading colon.
                    var paramDbName = outInputParams[index].Key.StartsWith(":") ? outInputParams[index].Key[1..] : outInputParams[index].Key;
                    var parm = new DWProcedureParameter(index, "ICursor", paramDbName)
                    {
                        IsCursor = true,
                    };
                    procParmList.Add(parm);
                }
            }
        }
        if (tempParams.Count > 0)
        {
            var parameterValue = string.Join(", ", tempParams);
            procParmList.Add(new DWProcedureParameter(-1, "Parameters", parameterValue));
        }
        ((DWMetadata)dWMetadata).ProcedureParameters = procParmList;
    }
    /// <summary>
    /// Walks the providers in rank order with its own tried list and returns the first one whose
    /// parameter-schema query succeeds and returns non-null. Exceptions are ignored, so that
    /// provider is skipped. Returns null when no provider qualifies.
    /// </summary>
    private async Task<DbSchemaProviderItem> GetProcedureDbSchemaProvider(IDWMetadata dwMetadata, CancellationToken cancellationToken)
    {
        var usedDbList = new List<string>();
        DbSchemaProviderItem? schemaProviderItem = GetDbSchemaProvider(dwMetadata, usedDbList);
        do
        {
            try
            {
                var sqlBuilder = schemaProviderItem!.SchemaAnalyze.GetSqlBuilder(dwMetadata.DwSelectSqlText!, dwMetadata.IsProcedure, dwMetadata.DwTableArguments);
                var outInputParams = await schemaProviderItem.SchemaAnalyze.GetProcedureOrFunctionParameterSchemaAsync(sqlBuilder, cancellationToken);
                if (outInputParams != null)
                {
                    return schemaProviderItem;
                }
            }
            catch (Exception)
            {

            }
            schemaProviderItem = GetDbSchemaProvider(dwMetadata, usedDbList);
        } while (schemaProviderItem != null);
        return null!;
    }
    /// <summary>
    /// 根据报表列名规则重新设置交叉报表列名称
    /// </summary>
    /// <param name="dWMetadata"></param>
    /// <param name="addDwColumns"></param>
    private void HandelCrosstabColumnName(IDWMetadata dWMetadata, List<DWColumnMetadata> addDwColumns)
    {
        // New names are checked against every data, computed and report column, excluding the
        // column being renamed.
        var dwColumns = new List<IDWColumnMetadata>(dWMetadata.Columns)
                            .Concat(dWMetadata.ComputeColumns)
                            .Concat(dWMetadata.ReportColumns).ToList();

        foreach (var dwCol in addDwColumns)
        {
            var excludeDwCols = dwColumns.Where(x => x != dwCol);
            var reName = ComputeColumnName(excludeDwCols, dwCol.Name);
            dwCol.Name = reName;
        }
    }
    /// <summary>
    /// When the name starts with a letter or underscore, every other character (digits too) becomes
    /// "_" and runs of underscores collapse, so "sum(qty)" becomes "sum_qty_".
    /// NameUtils.ToUpperTitle is then applied, and suffixes _1, _2 and so on are added until no
    /// other column has that exact (case-sensitive) name.
    /// </summary>
    private string ComputeColumnName(IEnumerable<IDWColumnMetadata> dWColumns, string name)
    {
        var i = 1;
        var reg = "^[a-zA-Z_]";
        if (Regex.IsMatch(name, reg))
        {
            var chars = name.ToCharArray().Select(s =>
            {
                if (Regex.IsMatch(s.ToString(), reg))
                {
                    return s.ToString();
                }
                return "_";
            });
            name = String.Join(",", chars).Replace(",", "");
            name = new Regex("[_]+").Replace(name, "_");
        }

        name = NameUtils.ToUpperTitle(name);
        var newName = name;
        while (dWColumns.Any(x => x.Name.Equals(newName)))
        {
            newName = $"{name}_{i}";
            i++;
        }
        return newName;
    }
    /// <summary>
    /// Only procedure builders produce entries; other builders get an empty map. The loop walks the
    /// original parameters in order and remembers the last one found in UsedParameters. When a name
    /// (ignoring case) has appeared before, it maps that remembered parameter to the repeat, at
    /// most once for each. For example, originals (:a, :b, :a) with the first :a and :b used map :b
    /// to the second :a, giving ":a, :b, :a".
    /// </summary>
    private IDictionary<ISqlParameter, ISqlParameter> GetDuplicateParamter(ISqlBuilder sqlBuilder)
    {
        var paramtDic = new Dictionary<ISqlParameter, ISqlParameter>();
        if (sqlBuilder is SqlProcedureBuilder procedureBuilder)
        {
            var parameters = new List<ISqlParameter>();
            ISqlParameter? tempParameter = null;
            foreach (var parameter in procedureBuilder.OrignalParameters)
            {
                var kv = procedureBuilder.UsedParameters.FirstOrDefault(m => m.Value == parameter);
                if (kv.Value != null)
                {
                    tempParameter = kv.Value;
                }

                if (parameters.Any(m => m.Name.Equals(parameter.Name, StringComparison.OrdinalIgnoreCase)) && tempParameter != null && !paramtDic.ContainsKey(tempParameter))
                {
                    paramtDic.Add(tempParameter, parameter);
                    tempParameter = null;
                }
                parameters.Add(parameter);
            }
        }
        return paramtDic;
    }
}
/// <summary>
/// Pairs a provider with its analyzer and a random Id, so each item is told apart in the tried
/// lists.
/// </summary>
class DbSchemaProviderItem
{
    public DbSchemaProviderItem(IDbSchemaProvider schemaProvider, SqlSchemaAnalyze schemaAnalyze)
    {
        SchemaProvider = schemaProvider;
        SchemaAnalyze = schemaAnalyze;
        Id = Guid.NewGuid().ToString();
    }

    public string Id { get; }
    /// <summary>
    /// Lower values are tried first: pbl 1, pbt 2, pbw 3 (the scope name is compared lowercased).
    /// Other scope names get 4, except any-scope providers, which fall back to 3.
    /// </summary>
    public int Order
    {
        get
        {
            switch (SchemaProvider.Scope.Scope.ToLower())
            {
                case "pbl":
                    {
                        return 1;
                    }
                case "pbt":
                    {
                        return 2;
                    }
                case "pbw":
                    {
                        return 3;
                    }
                default:
                    {
                        if (!SchemaProvider.Scope.AnyScope)
                        {
                            return 4;
                        }
                        break;
                    }
            }
            //都不是默认为pbw
            return 3;
        }
    }
    public IDbSchemaProvider SchemaProvider { get; }
    public SqlSchemaAnalyze SchemaAnalyze { get; }
}
