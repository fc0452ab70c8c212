using System.Collections;
using System.Collections.Generic;

namespace RalmeLia.Data;

/// <summary>
/// Holds the connection opened for the query together with its result set; the connection is
/// closed once the rows are read to the end or the queryable is disposed.
/// </summary>
internal class LazyQueryable<TModel> : ILazyQueryable<TModel>
{
    private readonly IAdoDbConnection _connection;
    private readonly IAdoDbResultSet<TModel> _resultSet;
    private bool _closed;

    public LazyQueryable(IAdoDbConnection connection, IAdoDbResultSet<TModel> resultSet)
    {
        _connection = connection;
        _resultSet = resultSet;
    }

    public IEnumerator<TModel> GetEnumerator()
    {
        try
        {
            while (_resultSet.MoveNext())
            {
                yield return ((IEnumerator<TModel>)_resultSet).Current;
            }
        }
        finally
        {
            Dispose();
        }
    }

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

    public void Dispose()
    {
        if (_closed)
        {
            return;
        }

        _closed = true;
        _resultSet.Dispose();
        _connection.Close();
    }
}
