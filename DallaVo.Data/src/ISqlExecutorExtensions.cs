/*
 * Extension shortcuts that run procedure and SQL calls through the data context behind an
 * ISqlExecutor. Every method builds a new executor on sqlExecutor.DataContext and returns that
 * executor's result or task unchanged, so no executor state survives between calls. Calls that
 * take a procedure syntax with an isRpc flag go through PbProcedureExecutor. Plain SQL text,
 * including the blob and single-row calls, goes through PbSqlExecutor. The synchronous SQL methods
 * take params arrays, while every asynchronous method takes an explicit array followed by a
 * CancellationToken.
 */
using RalmeLia.Data;

namespace DallaVo.Data;

internal static class ISqlExecutorExtensions
{
    /// <summary>
    /// The outer and inner lists come straight from SelectProcedure. The syntax string, the isRpc
    /// flag and the parameter array are passed through without inspection.
    /// </summary>
    public static ProcedureExecuteResult<IList<IList<TModel>>> PbSelectProcedure<TModel>(this ISqlExecutor sqlExecutor, string syntax, bool isRpc, object[] parameters)
    {
        var executor = new PbProcedureExecutor(sqlExecutor.DataContext);
        return executor.SelectProcedure<TModel>(syntax, isRpc, parameters);
    }

    /// <summary>
    /// The task is returned without being awaited, so exceptions surface where the caller awaits
    /// it.
    /// </summary>
    public static Task<ProcedureExecuteResult<IList<IList<TModel>>>> PbSelectProcedureAsync<TModel>(this ISqlExecutor sqlExecutor, 
                        string syntax, bool isRpc, object[] parameters, CancellationToken cancellationToken)
    {
        var executor = new PbProcedureExecutor(sqlExecutor.DataContext);
        return executor.SelectProcedureAsync<TModel>(syntax, isRpc, parameters, cancellationToken);
    }

    /// <summary>
    /// The integer result is whatever ExecuteProcedure reports. This wrapper adds no interpretation
    /// of it.
    /// </summary>
    public static ProcedureExecuteResult<int> PbExecuteProcedure(this ISqlExecutor sqlExecutor, string syntax, bool isRpc, object[] parameters)
    {
        var executor = new PbProcedureExecutor(sqlExecutor.DataContext);
        return executor.ExecuteProcedure(syntax, isRpc, parameters);
    }

    public static Task<ProcedureExecuteResult<int>> PbExecuteProcedureAsync(this ISqlExecutor sqlExecutor, 
                        string syntax, bool isRpc, object[] parameters, CancellationToken cancellationToken)
    {
        var executor = new PbProcedureExecutor(sqlExecutor.DataContext);
        return executor.ExecuteProcedureAsync(syntax, isRpc, parameters, cancellationToken);
    }

    /// <summary>
    /// Because parameters is a params array, callers can list values inline. The async form needs
    /// an explicit array, because the token comes after it.
    /// </summary>
    public static IList<TModel> PbSelect<TModel>(this ISqlExecutor sqlExecutor, string sqlText, params object[] parameters)
    {
        var executor = new PbSqlExecutor(sqlExecutor.DataContext);
        return executor.Select<TModel>(sqlText, parameters);
    }

    public static Task<IList<TModel>> PbSelectAsync<TModel>(this ISqlExecutor sqlExecutor, string sqlText, object[] parameters, CancellationToken cancellationToken)
    {
        var executor = new PbSqlExecutor(sqlExecutor.DataContext);
        return executor.SelectAsync<TModel>(sqlText, parameters, cancellationToken);
    }

    /// <summary>
    /// The count returned is taken as is from PbSqlExecutor.Execute.
    /// </summary>
    public static int PbExecute(this ISqlExecutor sqlExecutor, string sqlText, params object[] parameters)
    {
        var executor = new PbSqlExecutor(sqlExecutor.DataContext);
        return executor.Execute(sqlText, parameters);
    }

    public static Task<int> PbExecuteAsync(this ISqlExecutor sqlExecutor, string sqlText, object[] parameters, CancellationToken cancellationToken)
    {
        var executor = new PbSqlExecutor(sqlExecutor.DataContext);
        return executor.ExecuteAsync(sqlText, parameters, cancellationToken);
    }

    /// <summary>
    /// The blob reads and writes follow the same pattern but call the executor's dedicated blob
    /// methods instead of Select and Execute.
    /// </summary>
    public static IList<TModel> PbSelectBlob<TModel>(this ISqlExecutor sqlExecutor, string sqlText, params object[] parameters)
    {
        var executor = new PbSqlExecutor(sqlExecutor.DataContext);
        return executor.SelectBlob<TModel>(sqlText, parameters);
    }

    public static Task<IList<TModel>> PbSelectBlobAsync<TModel>(this ISqlExecutor sqlExecutor, string sqlText, object[] parameters, CancellationToken cancellationToken)
    {
        var executor = new PbSqlExecutor(sqlExecutor.DataContext);
        return executor.SelectBlobAsync<TModel>(sqlText, parameters, cancellationToken);
    }

    public static int PbUpdateBlob(this ISqlExecutor sqlExecutor, string sqlText, params object[] parameters)
    {
        var executor = new PbSqlExecutor(sqlExecutor.DataContext);
        return executor.UpdateBlob(sqlText, parameters);
    }

    public static Task<int> PbUpdateBlobAsync(this ISqlExecutor sqlExecutor, string sqlText, object[] parameters, CancellationToken cancellationToken)
    {
        var executor = new PbSqlExecutor(sqlExecutor.DataContext);
        return executor.UpdateBlobAsync(sqlText, parameters, cancellationToken);
    }

    /// <summary>
    /// The result is nullable, because the executor may have no row to return.
    /// </summary>
    public static TModel? PbSelectOne<TModel>(this ISqlExecutor sqlExecutor, string sqlText, params object[] parameters)
    {
        var executor = new PbSqlExecutor(sqlExecutor.DataContext);
        return executor.SelectOne<TModel>(sqlText, parameters);
    }

    public static Task<TModel?> PbSelectOneAsync<TModel>(this ISqlExecutor sqlExecutor, string sqlText, object[] parameters, CancellationToken cancellationToken)
    {
        var executor = new PbSqlExecutor(sqlExecutor.DataContext);
        return executor.SelectOneAsync<TModel>(sqlText, parameters, cancellationToken);
    }
}
