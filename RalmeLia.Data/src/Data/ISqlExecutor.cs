/*
 * Declares one contract for running SQL against a DataContext. The SQL can be raw text, an
 * ISqlQueryBuilder, or a stored procedure name. Results come back as a scalar, a list, a single
 * model, a lazy sequence, or an int from Execute. Most operations come in three forms:
 * synchronous, async with a params array, and async with an explicit array plus a
 * CancellationToken. Positional parameter values always travel as object[] next to the SQL source.
 */
using System.Collections;
using System.Runtime.CompilerServices;

namespace RalmeLia.Data;

public interface ISqlExecutor
{
    /// <summary>
    /// Context exposed to callers so they can reach the same DataContext the executor runs against.
    /// </summary>
    DataContext DataContext { get; }

    // Raw SQL Scalar operations
    TValue Scalar<TValue>(string sqlText, params object[] parameters);

    /// <summary>
    /// Async twin of the raw-text Scalar; the params form offers no token, so it cannot be
    /// cancelled from outside.
    /// </summary>
    Task<TValue> ScalarAsync<TValue>(string sqlText, params object[] parameters);

    /// <summary>
    /// Takes parameters as a plain array because C# requires a params array to be the last
    /// parameter, so a trailing CancellationToken forces callers to build the array themselves.
    /// </summary>
    Task<TValue> ScalarAsync<TValue>(string sqlText, object[] parameters, CancellationToken cancellationToken);

    // SqlQueryBuilder Scalar operations
    TValue Scalar<TValue>(ISqlQueryBuilder sqlQueryBuilder, params object[] parameters);

    /// <summary>
    /// Same async pair as the raw-text scalar, but the SQL comes from a builder and the values in
    /// parameters fill its placeholders.
    /// </summary>
    Task<TValue> ScalarAsync<TValue>(ISqlQueryBuilder sqlQueryBuilder, params object[] parameters);

    Task<TValue> ScalarAsync<TValue>(ISqlQueryBuilder sqlQueryBuilder, object[] parameters, CancellationToken cancellationToken);

    // Raw SQL Select operations
    IList<TModel> Select<TModel>(string sqlText, params object[] parameters);

    /// <summary>
    /// Materialises every row into an IList before the task completes, unlike SelectLazyAsync.
    /// </summary>
    Task<IList<TModel>> SelectAsync<TModel>(string sqlText, params object[] parameters);

    Task<IList<TModel>> SelectAsync<TModel>(string sqlText, object[] parameters, CancellationToken cancellationToken);

    // SqlQueryBuilder Select operations
    IList<TModel> Select<TModel>(ISqlQueryBuilder queryBuilder, params object[] parameters);

    Task<IList<TModel>> SelectAsync<TModel>(ISqlQueryBuilder queryBuilder, params object[] parameters);

    Task<IList<TModel>> SelectAsync<TModel>(ISqlQueryBuilder queryBuilder, object[] parameters, CancellationToken cancellationToken);
    // SelectOne operations
    TModel SelectOne<TModel>(string sqlText, params object[] parameters);

    /// <summary>
    /// Returns a single TModel rather than a list; what happens with zero or several rows is up to
    /// the implementation.
    /// </summary>
    Task<TModel> SelectOneAsync<TModel>(string sqlText, params object[] parameters);

    Task<TModel> SelectOneAsync<TModel>(string sqlText, object[] parameters, CancellationToken cancellationToken);

    TModel SelectOne<TModel>(ISqlQueryBuilder queryBuilder, params object[] parameters);

    Task<TModel> SelectOneAsync<TModel>(ISqlQueryBuilder queryBuilder, params object[] parameters);

    Task<TModel> SelectOneAsync<TModel>(ISqlQueryBuilder queryBuilder, object[] parameters, CancellationToken cancellationToken);

    /// <summary>
    /// Returns an ILazyQueryable instead of a filled list, so rows are not read here the way Select
    /// reads them.
    /// </summary>
    ILazyQueryable<TModel> SelectLazy<TModel>(ISqlQueryBuilder queryBuilder, params object[] parameters);

    ILazyQueryable<TModel> SelectLazy<TModel>(string sqlText, params object[] parameters);

    // SelectLazyAsync operations using IAsyncEnumerable<T>
    IAsyncEnumerable<TModel> SelectLazyAsync<TModel>(ISqlQueryBuilder queryBuilder, params object[] parameters);

    /// <summary>
    /// Streams rows as IAsyncEnumerable for await foreach; with this overload the token can stop
    /// enumeration.
    /// </summary>
    IAsyncEnumerable<TModel> SelectLazyAsync<TModel>(ISqlQueryBuilder queryBuilder, object[] parameters, CancellationToken cancellationToken);

    IAsyncEnumerable<TModel> SelectLazyAsync<TModel>(string sqlText, params object[] parameters);

    IAsyncEnumerable<TModel> SelectLazyAsync<TModel>(string sqlText, object[] parameters, CancellationToken cancellationToken);

    // Execute operations
    int Execute(string sqlText, params object[] parameters);

    /// <summary>
    /// Runs a non-query statement and yields an int instead of rows.
    /// </summary>
    Task<int> ExecuteAsync(string sqlText, params object[] parameters);

    Task<int> ExecuteAsync(string sqlText, object[] parameters, CancellationToken cancellationToken);
    // Stored procedure Execute operations
    int ExecuteProcedure(string procedureName, params object[] parameters);

    /// <summary>
    /// Takes a procedure name, not SQL text; the values in parameters are the procedure's
    /// arguments.
    /// </summary>
    Task<int> ExecuteProcedureAsync(string procedureName, params object[] parameters);

    Task<int> ExecuteProcedureAsync(string procedureName, object[] parameters, CancellationToken cancellationToken);

    // Stored procedure Select operations
    IList<TModel> SelectProcedure<TModel>(string procedureName, params object[] parameters);

    Task<IList<TModel>> SelectProcedureAsync<TModel>(string procedureName, params object[] parameters);

    Task<IList<TModel>> SelectProcedureAsync<TModel>(string procedureName, object[] parameters, CancellationToken cancellationToken);
}
