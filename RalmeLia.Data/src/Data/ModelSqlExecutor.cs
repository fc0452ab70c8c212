/*
 * Runs already-built SQL text against the DataContext's current connection and turns the results
 * into model lists, single models, lists of first-column values or scalars. Most query methods
 * open CurrentConnection, call the IAdoDbProvider obtained once from the context's factory, read
 * the whole result into a list, and close the connection in a finally block, so the list is
 * complete before the connection closes. The overloads that take a Type reach the generic ones
 * through reflection. The scalar methods call the provider directly and do not open or close the
 * connection here.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;

namespace RalmeLia.Data;

internal class ModelSqlExecutor
{
    private readonly DataContext _context;
    private readonly IAdoDbProvider _provider;

    public ModelSqlExecutor(DataContext context)
    {
        _context = context;
        // The provider is fetched once per executor, so every query run by this executor goes
        // through the same provider instance.
        _provider = context.AdoDbProviderFactory.GetAdoDbProvider();
    }

    public IList<TModel> Select<TModel>(string sqlText, IList<IAdoDbParameter> adoDbParameters)
    {
        return ExecuteSqlQuery<TModel>(sqlText, adoDbParameters);
    }

    public Task<IList<TModel>> SelectAsync<TModel>(string sqlText, IList<IAdoDbParameter> adoDbParameters, CancellationToken cancellationToken)
    {
        return ExecuteSqlQueryAsync<TModel>(sqlText, adoDbParameters, CommandBehavior.Default, cancellationToken);
    }

    /// <summary>
    /// Paging is delegated to GetList on the provider's result, with currentIndex and pageSize
    /// passed through unchanged. SequentialAccess is requested, and GetList must finish reading
    /// before the finally block closes the connection.
    /// </summary>
    public IList<TModel> SelectPage<TModel>(string sqlText, int currentIndex, int pageSize, IList<IAdoDbParameter> adoDbParameters)
    {
        _context.CurrentConnection.Open();

        try
        {
            var result = _provider.ExecuteSqlQuery<TModel>(sqlText, adoDbParameters, CommandBehavior.SequentialAccess);
            return result.GetList(currentIndex, pageSize);
        }
        catch (Exception ex)
        {
            throw ex;
        }
        finally
        {
            _context.CurrentConnection.Close();
        }
    }

    public async Task<IList<TModel>> SelectPageAsync<TModel>(string sqlText, int currentIndex, int pageSize, IList<IAdoDbParameter> adoDbParameters, CancellationToken cancellationToken)
    {
        await _context.CurrentConnection.OpenAsync(cancellationToken);

        try
        {
            // The provider call receives default rather than cancellationToken, so only the open
            // and GetListAsync observe cancellation here.
            var result = await _provider.ExecuteSqlQueryAsync<TModel>(sqlText, adoDbParameters, CommandBehavior.SequentialAccess, default);
            return await result.GetListAsync(currentIndex, pageSize, cancellationToken);
        }
        catch (Exception ex)
        {
            throw ex;
        }
        finally
        {
            await _context.CurrentConnection.CloseAsync();
        }
    }

    /// <summary>
    /// SingleRow asks the provider for at most one row. If the key matches nothing, FirstOrDefault
    /// returns default(TModel), which is null for reference types.
    /// </summary>
    public TModel SelectOneByKey<TModel>(string sqlText, IList<IAdoDbParameter> adoDbParameters)
    {
        var result = ExecuteSqlQuery<TModel>(sqlText, adoDbParameters, CommandBehavior.SingleRow);
        return result.FirstOrDefault();
    }

    public async Task<TModel> SelectOneByKeyAsync<TModel>(string sqlText, IList<IAdoDbParameter> adoDbParameters, CancellationToken cancellationToken)
    {
        var result = await ExecuteSqlQueryAsync<TModel>(sqlText, adoDbParameters, CommandBehavior.SingleRow, cancellationToken);
        return result.FirstOrDefault();
    }

    /// <summary>
    /// The untyped result from the reflective ExecuteSqlQuery is a list of modelType. It is
    /// enumerated as objects to take the first one, so no rows gives null.
    /// </summary>
    public object SelectOne(Type modelType, string sqlText, IList<IAdoDbParameter> adoDbParameters)
    {
        var result = ExecuteSqlQuery(modelType, sqlText, adoDbParameters, CommandBehavior.SingleRow);
        return ((IEnumerable)result).Cast<object>().FirstOrDefault();
    }

    public async Task<object> SelectOneAsync(Type modelType, string sqlText, IList<IAdoDbParameter> adoDbParameters, CancellationToken cancellationToken)
    {
        var resule = await ExecuteSqlQueryAsync(modelType, sqlText, adoDbParameters, CommandBehavior.SingleRow, cancellationToken);
        return ((IEnumerable)resule).Cast<object>().FirstOrDefault();
    }

    /// <summary>
    /// This method does not open or close the connection; that handling is left entirely to
    /// ExecuteSqlScalar.
    /// </summary>
    public TValue Scalar<TValue>(string sqlText, IList<IAdoDbParameter> adoDbParameters)
    {
        return _provider.ExecuteSqlScalar<TValue>(sqlText, adoDbParameters);
    }

    public Task<TValue> ScalarAsync<TValue>(string sqlText, IList<IAdoDbParameter> adoDbParameters, CancellationToken cancellationToken)
    {
        return _provider.ExecuteSqlScalarAsync<TValue>(sqlText, adoDbParameters, cancellationToken);
    }

    public object ExecuteSqlQuery(Type modelType, string sqlText, IEnumerable<IAdoDbParameter> parameters, CommandBehavior commandBehavior = CommandBehavior.Default)
    {
        // Looks up the public generic ExecuteSqlQuery by its three-parameter signature, which
        // differs from this overload because this one takes a Type first, and closes it over
        // modelType.
        var method = GetType()
                .GetMethod("ExecuteSqlQuery", BindingFlags.Instance | BindingFlags.Public,
                    null, new Type[] { typeof(string), typeof(IEnumerable<IAdoDbParameter>), typeof(CommandBehavior) }, null)
                .MakeGenericMethod(new Type[] { modelType });

        try
        {
            return method.Invoke(this, new object[] { sqlText, parameters, commandBehavior });
        }
        catch (Exception ex)
        {
            // MethodInfo.Invoke wraps exceptions thrown by the target in
            // TargetInvocationException. Rethrowing InnerException hands the caller the original
            // exception type.
            throw ex.InnerException;
        }
    }

    public async Task<object> ExecuteSqlQueryAsync(Type modelType, string sqlText, IEnumerable<IAdoDbParameter> parameters, CommandBehavior commandBehavior = CommandBehavior.Default, CancellationToken cancellationToken = default)
    {
        // The target is InternalExecuteSqlQueryAsync, not ExecuteSqlQueryAsync<TModel>, because
        // its Task<object> return type allows the cast below. A Task<IList<TModel>> cannot be cast
        // to Task<object>, since Task is not covariant.
        var method = GetType()
                .GetMethod("InternalExecuteSqlQueryAsync", BindingFlags.NonPublic | BindingFlags.Instance,
                    null, new Type[] { typeof(string), typeof(IEnumerable<IAdoDbParameter>), typeof(CommandBehavior), typeof(CancellationToken) }, null)
                .MakeGenericMethod(new Type[] { modelType });

        return await (Task<object>)method.Invoke(this, new object[] { sqlText, parameters, commandBehavior, cancellationToken });
    }

    /// <summary>
    /// Reads only the first column of each row and converts it to elementType with
    /// Convert.ChangeType, returning a List of that type as object. Example: a first column holding
    /// the long 42, with elementType int, adds the int 42.
    /// </summary>
    public object ExecuteSqlQuery2(Type elementType, string sqlText, IEnumerable<IAdoDbParameter> parameters, CommandBehavior commandBehavior = CommandBehavior.Default)
    {
        IAdoDbDataVisitor dataVisitor = null;
        Type listType = typeof(List<>).MakeGenericType(elementType);
        IList result = (IList)Activator.CreateInstance(listType);

        _context.CurrentConnection.Open();

        try
        {
            dataVisitor = _provider.ExecuteSqlQuery(sqlText, parameters, commandBehavior);
            while (dataVisitor.MoveNext())
            {
                var reader = dataVisitor.ReadData();
                result.Add(Convert.ChangeType(reader.GetValue(0), elementType));
            }

            return result;
        }
        catch (Exception ex)
        {
            throw ex;
        }
        finally
        {
            // The visitor is disposed before the connection is closed, and only if the provider
            // call got as far as returning one.
            if (dataVisitor != null)
                dataVisitor.Dispose();

            _context.CurrentConnection.Close();
        }
    }

    public async Task<object> ExecuteSqlQuery2Async(Type elementType, string sqlText, IEnumerable<IAdoDbParameter> parameters, CommandBehavior commandBehavior = CommandBehavior.Default, CancellationToken cancellationToken = default)
    {
        IAdoDbDataVisitor dataVisitor = null;
        Type listType = typeof(List<>).MakeGenericType(elementType);
        IList result = (IList)Activator.CreateInstance(listType);

        await _context.CurrentConnection.OpenAsync(cancellationToken);

        try
        {
            dataVisitor = await _provider.ExecuteSqlQueryAsync(sqlText, parameters, commandBehavior, default);
            // Rows are collected by ToListAsync inside the try, so they are all read before the
            // finally block disposes the visitor and closes the connection.
            return await ToListAsync(dataVisitor, cancellationToken, elementType);
        }
        catch (Exception ex)
        {
            throw ex;
        }
        finally
        {
            if (dataVisitor != null)
                await dataVisitor.DisposeAsync();

            await _context.CurrentConnection.CloseAsync();
        }
    }

    /// <summary>
    /// Stops as soon as cancellationToken is signalled and returns the rows read so far rather than
    /// throwing. As in ExecuteSqlQuery2, each row adds its first column converted to elementType.
    /// </summary>
    private async Task<IList> ToListAsync(IAdoDbDataVisitor dataVisitor, CancellationToken cancellationToken, Type elementType)
    {
        Type listType = typeof(List<>).MakeGenericType(elementType);
        IList result = (IList)Activator.CreateInstance(listType);

        while (!cancellationToken.IsCancellationRequested && await dataVisitor.MoveNextAsync())
        {
            var reader = dataVisitor.ReadData();
            result.Add(Convert.ChangeType(reader.GetValue(0), elementType));
        }

        return result;
    }

    /// <summary>
    /// ToList reads every row before the finally block closes the connection, so the returned list
    /// no longer needs the connection.
    /// </summary>
    public IList<TModel> ExecuteSqlQuery<TModel>(string sqlText, IEnumerable<IAdoDbParameter> parameters, CommandBehavior commandBehavior = CommandBehavior.Default)
    {
        _context.CurrentConnection.Open();
        try
        {
            return _provider.ExecuteSqlQuery<TModel>(sqlText, parameters, commandBehavior).ToList();
        }
        catch (Exception ex)
        {
            throw ex;
        }
        finally
        {
            _context.CurrentConnection.Close();
        }
    }

    public async Task<IList<TModel>> ExecuteSqlQueryAsync<TModel>(string sqlText, IEnumerable<IAdoDbParameter> parameters, CommandBehavior commandBehavior, CancellationToken cancellationToken)
    {
        await _context.CurrentConnection.OpenAsync(cancellationToken);
        try
        {
            var result = await _provider.ExecuteSqlQueryAsync<TModel>(sqlText, parameters, commandBehavior, cancellationToken);
            var listResult = await result.ToListAsync(cancellationToken);

            return listResult;
        }
        catch (Exception ex)
        {
            throw ex;
        }
        finally
        {
            await _context.CurrentConnection.CloseAsync();
        }
    }

    /// <summary>
    /// Same steps as ExecuteSqlQueryAsync&lt;TModel&gt;, but typed as Task&lt;object&gt; so the
    /// reflective ExecuteSqlQueryAsync overload can await it without knowing TModel.
    /// </summary>
    private async Task<object> InternalExecuteSqlQueryAsync<TModel>(string sqlText, IEnumerable<IAdoDbParameter> parameters, CommandBehavior commandBehavior, CancellationToken cancellationToken)
    {
        await _context.CurrentConnection.OpenAsync(cancellationToken);
        try
        {
            var result = await _provider.ExecuteSqlQueryAsync<TModel>(sqlText, parameters, commandBehavior, cancellationToken);
            var listResult = await result.ToListAsync(cancellationToken);

            return listResult;
        }
        catch (Exception ex)
        {
            throw ex;
        }
        finally
        {
            await _context.CurrentConnection.CloseAsync();
        }
    }
}
