/*
 * Runs SQL text through the context's `PbCrudSqlSyntaxParser` and executes the resulting statement
 * and bound parameters on the context's current connection. Each public query or command method is
 * a thin wrapper over one of four private cores: `Select`, `SelectAsync`, `Execute` and
 * `ExecuteAsync`. The wrappers differ only in two values: the blob variants pass `true` for
 * `ignoreDisableBind`, and the `SelectOne` variants pass `CommandBehavior.SingleRow`. Every core
 * opens the shared connection, runs the statement and closes the connection in a `finally` block,
 * so the connection stays open only for that single call.
 */
using System.Data;
using RalmeLia.Data;

namespace DallaVo.Data;

/// <summary>
/// Holds no state of its own besides the context, and all connection handling goes through
/// `_context.CurrentConnection`.
/// </summary>
internal class PbSqlExecutor
{
    /// <summary>
    /// Supplies the SQL parser, the provider factory and the connection shared by all calls.
    /// </summary>
    private readonly DataContext _context;

    public PbSqlExecutor(DataContext context)
    {
        _context = context;
    }

    /// <summary>
    /// Ordinary query: the parser is called without the extra flag, and the reader uses default
    /// behaviour.
    /// </summary>
    public IList<TModel> Select<TModel>(string sqlText, params object[] parameters)
    {
        return Select<TModel>(sqlText, false, CommandBehavior.Default, parameters);
    }

    public Task<IList<TModel>> SelectAsync<TModel>(string sqlText, object[] parameters,
        CancellationToken cancellationToken)
    {
        return SelectAsync<TModel>(sqlText, false, CommandBehavior.Default, parameters, cancellationToken);
    }


    /// <summary>
    /// Returns whatever count `ExecuteSqlCommand` reports for the statement.
    /// </summary>
    public int Execute(string sqlText, params object[] parameters)
    {
        return Execute(sqlText, false, parameters);
    }

    public Task<int> ExecuteAsync(string sqlText, object[] parameters, CancellationToken cancellationToken)
    {
        return ExecuteAsync(sqlText, false, parameters, cancellationToken);
    }



    /// <summary>
    /// Same as `Select`, except that it passes `ignoreDisableBind = true`, so `ParsePbSql` uses the
    /// three-argument `Parse` overload with `false`.
    /// </summary>
    public IList<TModel> SelectBlob<TModel>(string sqlText, params object[] parameters)
    {
        return Select<TModel>(sqlText, true, CommandBehavior.Default, parameters);
    }

    public Task<IList<TModel>> SelectBlobAsync<TModel>(string sqlText, object[] parameters,
        CancellationToken cancellationToken)
    {
        return SelectAsync<TModel>(sqlText, true, CommandBehavior.Default, parameters, cancellationToken);
    }


    /// <summary>
    /// Non-query counterpart of `SelectBlob`, routed through `Execute` with `ignoreDisableBind =
    /// true`.
    /// </summary>
    public int UpdateBlob(string sqlText, params object[] parameters)
    {
        return Execute(sqlText, true, parameters);
    }

    public Task<int> UpdateBlobAsync(string sqlText, object[] parameters, CancellationToken cancellationToken)
    {
        return ExecuteAsync(sqlText, true, parameters, cancellationToken);
    }



    /// <summary>
    /// Asks the provider for a single row and takes the first result. With no rows it returns
    /// `default(TModel)`, which is null for reference types.
    /// </summary>
    public TModel? SelectOne<TModel>(string sqlText, params object[] parameters)
    {
        return Select<TModel>(sqlText, false, CommandBehavior.SingleRow, parameters).FirstOrDefault();
    }

    public async Task<TModel?> SelectOneAsync<TModel>(string sqlText, object[] parameters,
        CancellationToken cancellationToken)
    {
        return (await SelectAsync<TModel>(sqlText, false, CommandBehavior.SingleRow, parameters, cancellationToken))
            .FirstOrDefault();
    }

    /// <summary>
    /// The connection is opened before the `try`, so if `Open` throws, `Close` is not called. Once
    /// it is open, it is closed even if the query fails.
    /// </summary>
    private IList<TModel> Select<TModel>(string sqlText, bool ignoreDisableBind, CommandBehavior commandBehavior,
        params object[] parameters)
    {
        (string sql, IEnumerable<IAdoDbParameter> adoDbParameters) = ParsePbSql(sqlText, ignoreDisableBind, parameters);

        var dbProvider = _context.AdoDbProviderFactory.GetAdoDbProvider();

        _context.CurrentConnection.Open();
        try
        {
            // `ToList` reads the whole result set while the connection is still open. A lazily
            // enumerated result would be consumed only after the `finally` had already closed the
            // connection.
            return dbProvider.ExecuteSqlQuery<TModel>(sql, adoDbParameters, commandBehavior).ToList();
        }
        finally
        {
            _context.CurrentConnection.Close();
        }
    }

    /// <summary>
    /// Async version of `Select`. It also fully materializes the result set before the connection
    /// is closed.
    /// </summary>
    private async Task<IList<TModel>> SelectAsync<TModel>(string sqlText, bool ignoreDisableBind,
        CommandBehavior commandBehavior, object[] parameters, CancellationToken cancellationToken)
    {
        (string sql, IEnumerable<IAdoDbParameter> adoDbParameters) = ParsePbSql(sqlText, ignoreDisableBind, parameters);

        var dbProvider = _context.AdoDbProviderFactory.GetAdoDbProvider();

        await _context.CurrentConnection.OpenAsync(cancellationToken);

        try
        {
            IAdoDbResultSet<TModel> adoDbResultSet =
                await dbProvider.ExecuteSqlQueryAsync<TModel>(sql, adoDbParameters, commandBehavior, cancellationToken);

            return adoDbResultSet.ToList();
        }
        finally
        {
            // Awaited inside `finally`, so the returned task completes only after the connection
            // has closed.
            await _context.CurrentConnection.CloseAsync();
        }
    }

    /// <summary>
    /// Same open/try/close pattern as `Select`, but it runs a non-query command and returns its
    /// count.
    /// </summary>
    private int Execute(string sqlText, bool ignoreDisableBind, params object[] parameters)
    {
        (string sql, IEnumerable<IAdoDbParameter> adoDbParameters) = ParsePbSql(sqlText, ignoreDisableBind, parameters);

        var dbProvider = _context.AdoDbProviderFactory.GetAdoDbProvider();

        _context.CurrentConnection.Open();

        try
        {
            return dbProvider.ExecuteSqlCommand(sql, adoDbParameters);
        }
        finally
        {
            _context.CurrentConnection.Close();
        }
    }

    private async Task<int> ExecuteAsync(string sqlText, bool ignoreDisableBind, object[] parameters,
        CancellationToken cancellationToken)
    {
        (string sql, IEnumerable<IAdoDbParameter> adoDbParameters) = ParsePbSql(sqlText, ignoreDisableBind, parameters);

        var dbProvider = _context.AdoDbProviderFactory.GetAdoDbProvider();

        await _context.CurrentConnection.OpenAsync(cancellationToken);

        try
        {
            return await dbProvider.ExecuteSqlCommandAsync(sql, adoDbParameters, cancellationToken);
        }
        finally
        {
            await _context.CurrentConnection.CloseAsync();
        }
    }
        
    /// <summary>
    /// Converts the caller's SQL text and positional parameter values into the final statement plus
    /// bound ADO parameters. The caller executes these and does not see the `PbCrudSqlInfo` itself.
    /// </summary>
    private (string, IEnumerable<IAdoDbParameter>) ParsePbSql(string sqlText, bool ignoreDisableBind,
        params object[] parameters)
    {
        PbCrudSqlInfo sql;

        // The blob paths use the overload with an explicit `false` third argument. All other paths
        // use the parser's two-argument overload.
        if (ignoreDisableBind)
        {
            sql = _context.PbCrudSqlSyntaxParser.Parse(sqlText, parameters, false);
        }
        else
        {
            sql = _context.PbCrudSqlSyntaxParser.Parse(sqlText, parameters);
        }

        var sqlStatement = sql.SqlStatement;
        var boundParameters = sql.BoundParameters;

        return (sqlStatement, boundParameters);
    }
}
