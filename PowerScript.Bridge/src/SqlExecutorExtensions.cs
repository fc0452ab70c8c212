/*
 * Wraps ISqlExecutor calls so that each one reports its status through an out result object
 * instead of throwing. Every public method first runs HandlePrameters to replace PbBlob arguments
 * with their raw bytes and then calls the executor. The outcome is mapped to a status code: 0 for
 * success, 100 where a method treats the outcome as no data, and -1 when an exception was caught.
 * On -1 the exception and its message are stored on the result.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

using RalmeLia.Data;

namespace PowerScript.Bridge;

/// <summary>
/// ISqlExecutor helper methods
/// </summary>
public static class SqlExecutorExtensions
{
    /// <summary>
    /// Executes the procedure
    /// </summary>
    public static void ExecuteProcedure(this ISqlExecutor sqlExecutor, string sqlText, out DbResultSet resultSet, params object[] parameters)
    {
        try
        {
            // This must run before the executor call so that PbBlob wrappers are already byte
            // arrays in the same array the executor receives.
            HandlePrameters(parameters);
            var dynamicResults = sqlExecutor.SelectProcedure<DynamicModel>(sqlText, parameters);

            var code = 0;
            // An empty row list is treated as no data (100) by default.
            if (dynamicResults.Count <= 0)
            {
                code = 100;
            }

            if (parameters != null && parameters.Length > 0)
            {
                // A procedure can deliver its results only through output, input-output or
                // return-value parameters and return no rows, so the code is reset to 0 when any
                // such ParamValue is present; e.g. no rows plus one Output parameter gives 0,
                // while no rows and only input parameters gives 100.
                if (code == 100 && parameters.OfType<ParamValue>().Any(m =>
                    m.Direction == ParameterDirection.Output ||
                    m.Direction == ParameterDirection.InputOutput ||
                    m.Direction == ParameterDirection.ReturnValue
                    ))
                {
                    code = 0;
                }
            }

            // The as cast yields null if the list the executor returned does not implement
            // IReadOnlyList<DynamicModel>.
            resultSet = new ProcedureResultSet(dynamicResults as IReadOnlyList<DynamicModel>, code, parameters);
        }
        catch (Exception ex)
        {
            resultSet = new ProcedureResultSet(null, -1, parameters)
            {
                ErrorText = ex.Message,
                DbException = ex,
            };
        }
    }

    /// <summary>
    /// This overload defaults to the lazy query path.
    /// </summary>
    public static void ExecuteCursor(this ISqlExecutor sqlExecutor, string sqlText, out DbResultSet resultSet, params object[] parameters)
        => sqlExecutor.ExecuteCursor(sqlText, true, out resultSet, parameters);

    public static void ExecuteCursor(this ISqlExecutor sqlExecutor, string sqlText, bool useLazyQuery, out DbResultSet resultSet, params object[] parameters)
    {
        try
        {
            HandlePrameters(parameters);

            // Both branches hand the cursor an enumerator with code 0 whatever the row count, so
            // an empty cursor is not reported as 100 here.
            if (!useLazyQuery)
            {
                var dynamicResults = sqlExecutor.Select<DynamicModel>(sqlText, parameters);
                resultSet = new CursorResultSet(dynamicResults.GetEnumerator(), 0);
            }
            else
            {
                var dynamicResults = sqlExecutor.SelectLazy<DynamicModel>(sqlText, parameters);
                resultSet = new CursorResultSet(dynamicResults.GetEnumerator(), 0);
            }
        }
        catch (Exception ex)
        {
            // An empty enumerator keeps the failed cursor iterable; it simply yields no rows.
            var dynamicResults = Enumerable.Empty<DynamicModel>();
            resultSet = new CursorResultSet(dynamicResults.GetEnumerator(), -1)
            {
                ErrorText = ex.Message,
                DbException = ex,
            };
        }
    }

    public static void ExecuteNonQuery(this ISqlExecutor sqlExecutor, string sqlText, out SqlResult resultSet, params object[] parameters)
    {
        try
        {
            HandlePrameters(parameters);
            var rows = sqlExecutor.Execute(sqlText, parameters);
            // The code is 0 with the executor's returned count, even when that count is 0; 100 is
            // never produced here.
            resultSet = new SqlResult(0, rows);
        }
        catch (Exception ex)
        {
            resultSet = new SqlResult(-1, 0)
            {
                DbException = ex,
                ErrorText = ex.Message,
            };
        }
    }

    /// <summary>
    /// Selects One from the raw sql query and returns a dynamic object
    /// </summary>
    /// <param name="sqlText">Raw Query</param>
    /// <param name="parameters">Defined Parameters</param>
    /// <returns>Dynamic Object</returns>
    public static DynamicModel SelectOne(this ISqlExecutor sqlExecutor, string sqlText, out SqlResult resultSet, params object[] parameters)
    {
        try
        {
            HandlePrameters(parameters);
            var obj = sqlExecutor.SelectOne<DynamicModel>(sqlText, parameters);
            // A null object or one with no properties counts as not found, giving code 100 and
            // count 0; otherwise the code is 0 and the count is 1.
            var code = obj == null || obj.PropertyCount == 0 ? 100 : 0;
            resultSet = new SqlResult(code, !(code == 100) ? 1 : 0);
            return obj;
        }
        catch (Exception ex)
        {
            resultSet = new SqlResult(-1, 0)
            {
                DbException = ex,
                ErrorText = ex.Message,
            };
            return null;
        }
    }

    /// <summary>
    /// Executes the specified SQL Text.
    /// </summary>
    /// <param name="sqlText">The SQL Text.</param>
    /// <param name="parameters">The parameters.</param>
    /// <returns>TValue scalar value.</returns>
    public static TValue Scalar<TValue>(this ISqlExecutor sqlExecutor, string sqlText, out SqlResult resultSet, params object[] parameters)
    {
        try
        {
            HandlePrameters(parameters);
            var scalar = sqlExecutor.Scalar<TValue>(sqlText, parameters);
            // A null scalar maps to 100 with count 0. For a non-nullable TValue such as int the
            // value can never be null, so the code is 0 even when 0 comes back.
            resultSet = new SqlResult(scalar != null ? 0 : 100, scalar != null ? 1 : 0);
            return scalar;
        }
        catch (Exception ex)
        {
            resultSet = new SqlResult(-1, 0)
            {
                DbException = ex,
                ErrorText = ex.Message,
            };
            // Returns default(TValue), e.g. null for reference types or 0 for int.
            return default;
        }
    }

    // https://stackoverflow.com/questions/14227249/what-system-type-corresponds-to-sql-type-cimage-or-timestamp
    private static object[] HandlePrameters(object[] parameters)
    {
        // A null parameter array passes through untouched.
        if (parameters == null)
        {
            return parameters;
        }

        // The array is rewritten in place, so the caller's own array holds the unwrapped values
        // afterwards; the returned array is that same instance.
        for (var idx = 0; idx < parameters.Length; idx++)
        {
            var obj = parameters[idx];                    

            // A bare PbBlob argument is replaced by its byte array.
            if (obj is PbBlob pb)
            {
                parameters[idx] = pb.Value;
            }
            else if (obj is ParamValue param && param.Value is PbBlob pb2)
            {
                // The ParamValue object itself is changed, so the caller's ParamValue also holds
                // the byte array after the call.
                param.Value = pb2.Value;
            }
        }

        return parameters;
    }
}
