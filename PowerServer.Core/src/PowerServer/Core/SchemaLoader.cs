/*
 * Answers a schema request by reading the result columns of the request's SQL, turning them into
 * per-table key models and per-column rows, and serializing both into the result with one format
 * handler chosen from the request. Columns come from the ADO schema provider. If that lookup
 * fails, the SQL is analysed as a procedure or function call and the columns of its first result
 * set are used instead. Table and column data are enriched from pbcatedt catalog rows, read
 * through a data context that a registered transaction may replace. Catalog read failures are
 * caught and give empty results, so those sections are simply left out.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using DallaVo.Data;
using RalmeLia.Data;

namespace PowerServer.Core;

/// <summary>
/// Dynamic data window metadata provider for PowerBuilder.
/// </summary>
[RegisterFor(typeof(SchemaRequest))]
internal sealed partial class SchemaLoader : ProcedureHandler<SchemaRequest, ContextTextFields>
{
    /// <summary>
    /// Looked up by the request's transaction id when the catalog data context is chosen.
    /// </summary>
    private readonly ContextRegistry contextRegistry;
    /// <summary>
    /// Builds a separate data context from a registered transaction's connection request.
    /// </summary>
    private readonly IDataContextFactory dataContextFactory;

    /// <summary>
    /// Initializes a new instance of the <see cref="SchemaLoader"/> class.
    /// </summary>
    /// <param name="provider">The service provider.</param>
    /// <param name="transactionManager">The object used to manage transactions.</param>
    /// <param name="dataContextManager">The object used to manage data contexts.</param>
    public SchemaLoader(IServiceProvider provider, ContextRegistry transactionManager,
        IDataContextFactory dataContextManager) : base(provider)
    {
        // The parameter names do not match the fields: dataContextManager is stored as the factory
        // and transactionManager as the registry.
        dataContextFactory = dataContextManager;
        contextRegistry = transactionManager;
    }

    /// <summary>
    /// Processes the specified input.
    /// </summary>
    /// <param name="input">The input.</param>
    /// <param name="cancellationToken">The cancellation token.</param>
    /// <returns>A <see cref="Task" /> representing the result of the asynchronous operation.</returns>
    protected override async Task ExecuteQueryInternal(HandlerContext<SchemaRequest, ContextTextFields> input, CancellationToken cancellationToken)
    {
        // Every Serialize call below uses this handler, so all result sections share the request's
        // data format.
        var formatHandler = DataFormatHandlers.Get(input.GetTarget().GetDataFormat());
        input.Result = new ContextTextFields
        {
            IsSuccess = true
        };
        input.ExecuteNamedStatement(input.GetTarget().GetSql(), input.GetTarget().GetParameters());
        // Blank or whitespace-only SQL ends the request with ArgumentNullException before any
        // schema lookup.
        if (string.IsNullOrWhiteSpace(input.GetTarget().GetSql()))
        {
            throw new ArgumentNullException(Messages.cam());
        }

        // Columns are resolved on the request's own data context, not on the transaction context
        // chosen further down.
        var columns = await ResolveColumnsAsync(input.GetDataContext(), input, cancellationToken);
        // Distinct uses the default case-sensitive comparer, so "Orders" and "ORDERS" stay as two
        // tables; expression columns add no table. Columns from A, A and an expression give [A].
        var tableNames = columns.Where(c => !c.IsExpression).Select(c => c.Table).Distinct().ToList();
        var tableOwner = statementAnalyzer.GetDbOwner(input.GetDataContext());
        // A non-blank owner gets a trailing dot in the prefix put before table names; a blank
        // owner stays as it is. The catalog's owner columns are compared with the owner itself.
        var tablePrefix = tableOwner;
        if (!string.IsNullOrWhiteSpace(tableOwner))
        {
            tablePrefix += ".";
        }

        // Catalog queries from here on run on this context, which may be built from the request's
        // transaction.
        var dataContext = await ResolveDataContextAsync(input, cancellationToken);
        var tableModels = await BuildTableModelsAsync(dataContext, input, tableOwner, tableNames, columns, cancellationToken);
        input.Result.SetTablesInfo(formatHandler.Serialize(tableModels));
        // The table names are passed as this method's columnNames argument and are used to filter
        // the catalog rows.
        var columnRows = await BuildColumnRowsAsync(dataContext, input, columns, tableNames, tableOwner, cancellationToken);
        input.Result.SetColumnsInfo(formatHandler.Serialize(columnRows));
        if (input.GetTarget().GetExtendedAttributes())
        {
            // The catalog rows read are those of the select's first table, named in upper case.
            var catalogArguments = new object[] { tableOwner, tableNames.FirstOrDefault()?.ToUpperInvariant() };
            // Each extended section is set only when its query returns rows, so an empty or failed
            // read leaves that section unset.
            var keyColumns = await SelectOrEmptyAsync(dataContext, "select DISTINCT UPPER( keycolumn ) from pbcatedt where pbt_owner = ? and pbt_tnam = ?",
                catalogArguments, cancellationToken);
            if (keyColumns.Count > 0)
            {
                var keyColumnRows = ToRows(keyColumns);
                input.Result.SetEditStyles(formatHandler.Serialize(keyColumnRows));
            }

            // Unlike the key column query, this one keeps only catalog rows whose updtime is null.
            var whereColumns = await SelectOrEmptyAsync(dataContext, "select DISTINCT UPPER( updatewhereclause ) from pbcatedt where pbt_owner = ? and pbt_tnam = ? and updtime is null",
                catalogArguments, cancellationToken);
            if (whereColumns.Count > 0)
            {
                var whereColumnRows = ToRows(whereColumns);
                input.Result.SetDisplayFormats(formatHandler.Serialize(whereColumnRows));
            }

            // The prefix is the only argument and is joined to each catalog table name by
            // upper(?||...). With owner dbo and table orders, this gives DBO.ORDERS.
            // updatewhereclause is 'T' or 'F' from a per-column subquery, newcolumn is always 'F'
            // and pbselect is always 'T'.
            var catalogQuery = $"select distinct upper(?||tables.pbt_tnam) as table_name, upper(pbcatcol.pbc_tnam) as column_name, upper(pbcatcol.pbc_coltype) as type_name,  (select case when dbms.columntype=decode(target_id,-860286692,177,-939230450,-4,-1784349031,177,-2130447858,-9,-58026225,-8,-2129921266,-8,-2128642204,-8,-2128532415,-8,616874483,-9,616857415,-9,616858170,-8,616866991,-8,616855333,177,616875979,-7,616884438,177,-408929065,-4,-1744429843,177,2070754613,-6,2070754611,-6,816800777,177,816815618,177,816679408,-9,816815323,177,816815107,177,816813677,-7,3019422864,93,3019422122,91,3019424425,91,3019425583,93,798740740,-5,798731531,-9,-2130614179,-8,833317350,-3,833320670,4,833315099,-8,-1339000269,-9,-803705598,3,456683819,91,456678835,-7,456686438,-7,4066487,-9,3465767,-3,4081979,-8,-2130744137,-10,2121651362,177,2121507008,-10,21215505,93,30280732,-8,2121646630,177,17675447,177,17701638,177,30323980,-8,-60501099,177,-1363068378,-1,-327617659,-9,-1193138836,-3,-327586784,-3,-1665219230,-9,-1653243537,177,-225984665,-2,28690633,-4,-1611544429,93,-327426023,-8,-101847831,-2,-327636006,-6,-8606898,-4,-1635515111,-10,-327621012,-4,-334818033,-8,-327619845,-11,-1665193344,-8,-2010225735,93,337118463,93,-2130317731,-7,-1625908779,177,2010139045,93,714810067,-9,-327629011,-5,545164493,-9,408692723,3,-327641021,93,737010213,-10,-327625365,4,-1720428926,177,-327619078,177) then 'T' else 'F' end from syssystemtable where table_name=tables.pbt_tnam COLLATE NOCASE and column_name=pbcatcol.pbc_tnam COLLATE NOCASE) as updatewhereclause, 'F' as newcolumn, 'T' as pbselect from pbcttbl as tables join pbcatcol as pbcatcol on tables.pbt_tnam = pbcatcol.pbt_tnam where tables.pbd_name = ? and not pbcatcol.pbc_tnam like 'pb\\____%' escape '\\' or (not pbcatcol.pbc_tnam like 'pb\\____%' escape '\\' and tables.pbt_cmnt not like '%Tag%Text%')";
            var catalogColumns = await SelectOrEmptyAsync(dataContext, catalogQuery, new object[] { tablePrefix }, cancellationToken);
            if (catalogColumns.Count > 0)
            {
                var catalogColumnRows = ToRows(catalogColumns);
                input.Result.SetValidationRules(formatHandler.Serialize(catalogColumnRows));
            }
        }

        // Reports the status with the SqlDbCode carried on the result.
        input.ReportStatus(input.Result.SqlDbCode);
    }

    /// <summary>
    /// Builds one model per table name in the given order, taking key names from the resolved
    /// columns and extra attributes from that table's pbcatedt rows.
    /// </summary>
    private async Task<IList<TableDefinition>> BuildTableModelsAsync(DataContext dataContext, HandlerContext<SchemaRequest, ContextTextFields> request,
        string ownerName, IList<string> tableNames, IReadOnlyList<RalmeLia.Data.DbColumnInfo> columns, CancellationToken cancellationToken)
    {
        var items = new List<TableDefinition>();
        foreach (var tableName in tableNames)
        {
            // Columns that do not match map to null and are removed by the filter below. Table
            // matching ignores case. Columns id (primary key, table T) and name (table T) give
            // PrimaryKey [id] for T.
            var primaryKeyNames = columns.Select(c =>
                !c.IsExpression && c.IsPrimaryKey && string.Equals(c.Table, tableName, StringComparison.OrdinalIgnoreCase)
                    ? (!c.IsExpression ? c.BaseColumnName : c.ColumnName)
                    : null);
            // Built the same way as the primary key list, but from the IsUnique flag.
            var uniqueIndexNames = columns.Select(c =>
                !c.IsExpression && c.IsUnique && string.Equals(c.Table, tableName, StringComparison.OrdinalIgnoreCase)
                    ? (!c.IsExpression ? c.BaseColumnName : c.ColumnName)
                    : null);
            var tableMetadataItem = new TableDefinition
            {
                TableName = tableName
            };
            tableMetadataItem.PrimaryKey = primaryKeyNames.Where(name => !string.IsNullOrEmpty(name)).ToList();
            tableMetadataItem.UniqueIndex = uniqueIndexNames.Where(name => !string.IsNullOrEmpty(name)).ToList();
            // If the catalog read fails, the model keeps only the key names taken from the columns
            // and is still added.
            try
            {
                var sql =
                     "select KeyColumn,UpdateWhereClause from PBCATEDT where PBT_OWNER = ? and PBT_TNAM = ?";
                // The table name is upper-cased with the invariant culture. The owner is bound
                // exactly as it was given.
                var dynamicModels = await dataContext.SqlExecutor.PbSelectAsync<DynamicModel>(sql,
                    new object[] { ownerName, tableName.ToUpperInvariant() }, cancellationToken);
                if (dynamicModels is { Count: > 0 })
                {
                    ApplyCatalogAttributes(tableMetadataItem, dynamicModels);
                }
            }
            catch (Exception ex)
            {
                _ = ex.Message;
            }

            items.Add(tableMetadataItem);
        }

        return items;
    }

    /// <summary>
    /// Any exception, including cancellation, gives an empty list, which callers read as "no
    /// catalog data".
    /// </summary>
    private async Task<IList<DynamicModel>> SelectOrEmptyAsync(DataContext dataContext, string sql, object[] parameters, CancellationToken cancellationToken)
    {
        var items = new List<DynamicModel>();
        try
        {
            return await dataContext.SqlExecutor.SelectAsync<DynamicModel>(sql, parameters, cancellationToken);
        }
        catch
        {
            return items;
        }
    }

    /// <summary>
    /// Falls back to the request's data context when there is no transaction id, no registered
    /// context, or the factory returns null.
    /// </summary>
    private async Task<DataContext> ResolveDataContextAsync(HandlerContext<SchemaRequest, ContextTextFields> request, CancellationToken cancellationToken)
    {
        var dataContext = request.GetDataContext();
        if (request.GetTarget().TransactionId != null)
        {
            var transactionContext = contextRegistry.GetContext(request.GetTarget().TransactionId);
            if (transactionContext != null)
            {
                var transactionDataContext =
                    await dataContextFactory.CreateAsync(transactionContext.GetConnectionRequest(), cancellationToken);
                if (transactionDataContext != null)
                {
                    dataContext = transactionDataContext;
                }
            }
        }

        return dataContext;
    }

    /// <summary>
    /// The tableName parameter receives the owner from its caller and binds the first placeholder.
    /// </summary>
    private async Task<IList<DynamicModel>> SelectModelsAsync(DataContext dataContext, IList<string> names, string tableName,
        CancellationToken cancellationToken)
    {
        IList<DynamicModel> metaDatas = new List<DynamicModel>();
        try
        {
            // There is one placeholder per name. For [ORDERS, ITEMS] the clause is "in (?,?)",
            // bound to [owner, ORDERS, ITEMS].
            var sql =
                 $"select KeyColumn,UpdateWhereClause from PBCATEDT where PBT_OWNER = ? and PBT_TNAM in ({string.Join(",", names.Select(_ => "?"))})";
            // Each name is upper-cased with the current culture and bound to its own IN
            // placeholder.
            var upperNames = names.Select(name => name.ToUpper());
            metaDatas = await dataContext.SqlExecutor.SelectAsync<DynamicModel>(sql, new object[] { tableName }.Concat(upperNames).ToArray(), cancellationToken);
        }
        catch (Exception ex)
        {
            // On any failure the empty list created above is returned.
            _ = ex.Message;
        }

        return metaDatas;
    }

    /// <summary>
    /// Produces one row per resolved column, in column order. Rows have twelve fixed values, plus a
    /// catalog key flag when any pbcatedt rows matched the tables, so every row in one call has the
    /// same length.
    /// </summary>
    private async Task<IList<IList<object>>> BuildColumnRowsAsync(DataContext dataContext, HandlerContext<SchemaRequest, ContextTextFields> request,
        IReadOnlyList<RalmeLia.Data.DbColumnInfo> columns, IList<string> columnNames, string ownerName, CancellationToken cancellationToken)
    {
        var list = new List<IList<object>>();
        var columnTypeHandler = LegacyPlaceholder.Create(dataContext);
        var metaDatas = await SelectModelsAsync(dataContext, columnNames, ownerName, cancellationToken);
        foreach (var dbColumnInfo in columns)
        {
            // A column counts as aliased only when it is not an expression and its base name
            // differs ignoring case; base cust_id shown as id gives true.
            var isAliased = false;
            if (!dbColumnInfo.IsExpression)
            {
                isAliased = !string.Equals(dbColumnInfo.BaseColumnName, dbColumnInfo.ColumnName,
                    StringComparison.OrdinalIgnoreCase);
            }

            // Provides the type name, size and scale. The type name is used only when the column
            // reports a non-blank TypeName.
            var (typeName, size, scale) = columnTypeHandler.GetColumnType(dbColumnInfo);
            // False when TypeName starts with either resolved prefix. A null TypeName counts as
            // plain, because each ?? false is negated to true.
            var hasPlainType = !(dbColumnInfo.TypeName?.StartsWith(StringResolver.ffg(-1034319196)) ?? false) &&
                               !(dbColumnInfo.TypeName?.StartsWith(StringResolver.ffg(-1034319186)) ?? false);
            var isBinary = dbColumnInfo.DataType != null && dbColumnInfo.DataType == typeof(byte[]);
            // The value order is fixed: table, column, type, size, scale, plain-type flag,
            // identity, aliased, expression, nullable, binary, usable in where. Nullable is forced
            // to false for primary key columns.
            var row = new List<object>
            {
                dbColumnInfo.Table,
                dbColumnInfo.ColumnName,
                string.IsNullOrWhiteSpace(dbColumnInfo.TypeName) ? EmptyRecord.GetTypeName(dbColumnInfo.DataType) : typeName,
                size,
                scale,
                hasPlainType,
                dbColumnInfo.IsIdentity,
                isAliased,
                dbColumnInfo.IsExpression,
                !dbColumnInfo.IsPrimaryKey && dbColumnInfo.IsNullable,
                isBinary,
                !dbColumnInfo.IsNotInWhere
            };
            if (metaDatas is { Count: > 0 })
            {
                // Appended as a thirteenth value, looked up by the column's display name and not
                // its base name.
                var value = IsCatalogKeyColumn(dbColumnInfo.ColumnName, metaDatas);
                row.Add(value);
            }

            list.Add(row);
        }

        return list;
    }

    /// <summary>
    /// Asks the provider for the SQL's column schema first. On failure, it reads the SQL as a
    /// procedure or function call. It always returns a list, never null.
    /// </summary>
    private async Task<IReadOnlyList<RalmeLia.Data.DbColumnInfo>> ResolveColumnsAsync(DataContext dataContext, HandlerContext<SchemaRequest, ContextTextFields> request,
        CancellationToken cancellationToken)
    {
        var adoParameters = CreateSchemaParameters(request);
        IReadOnlyList<RalmeLia.Data.DbColumnInfo> list = null;
        try
        {
            list = await dataContext.AdoDbSchemaProvider.GetDwSqlColumnSchemaAsync(request.GetTarget().GetSql(), adoParameters, cancellationToken);
        }
        catch (Exception)
        {
            // When the SQL starts with the resolved prefix, the original exception is rethrown and
            // no fallback is tried.
            if (request.GetTarget().GetSql().Trim()
                .StartsWith(StringResolver.ffg(-1034321620), StringComparison.OrdinalIgnoreCase))
            {
                throw;
            }

            // Only the parameter values the analyser marks as used are passed on to build the
            // provider parameters.
            var procedureInfo = new PbProcedureAnalyzer().Analyse(dataContext, request.GetTarget().GetSql(), request.GetTarget().GetParameters(), false);
            var procedureName = procedureInfo.Name;
            object[] parameters = procedureInfo.UsedParamValues.ToArray();
            var dataParameters = ParamValue.CreateProcedureParameters(procedureName, dataContext, parameters, false);
            if (procedureInfo.StatementType == SqlStatementType.Procedure)
            {
                var procedureColumnSchemaAsync = await dataContext.AdoDbSchemaProvider
                    .GetProcedureColumnSchemaAsync(procedureInfo.Name, dataParameters, cancellationToken);
                // Only the first result set's columns are kept; a null response leaves the list
                // null.
                list = procedureColumnSchemaAsync?.FirstOrDefault();
            }
            else if (procedureInfo.StatementType == SqlStatementType.Function)
            {
                var functionColumnSchemaAsync = await dataContext.AdoDbSchemaProvider
                    .GetFunctionColumnSchemaAsync(procedureInfo.Name,
                        FunctionReturnType.Table, dataParameters,
                        cancellationToken);
                list = functionColumnSchemaAsync?.FirstOrDefault();
            }
        }

        // Any other statement type leaves the list null, and it is returned here as an empty list.
        return list ?? new List<RalmeLia.Data.DbColumnInfo>();
    }
}
