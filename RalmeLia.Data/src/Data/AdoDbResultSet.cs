/*
 * Turns the rows of an open data visitor into TModel instances one at a time. It acts as its own
 * synchronous and asynchronous enumerator, so it can be walked only once and never reset. At
 * construction it reads the column schema and, when there is at least one column, fetches a binder
 * from DataModelBinderFactory; each advance then moves the visitor and binds the row it reads. The
 * paged GetList overloads skip unwanted rows without binding them and dispose the visitor when
 * done, and explicit or finalizer disposal also disposes the visitor.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace RalmeLia.Data;

internal class AdoDbResultSet<TModel> : IAdoDbResultSet<TModel>
{
    protected IAdoDbDataVisitor _dataVisitor;
    protected IDataModelBinder<TModel> _dataBinder;
    private CancellationToken _cancellationToken;

    public AdoDbResultSet(IAdoDbDataVisitor dataVisitor, ITypeMapper typeMapper, bool trimSpaces)
    {
        _dataVisitor = dataVisitor;
        TrimSpaces = trimSpaces;
        // If schema reading or binder lookup throws, the visitor is disposed before rethrowing,
        // because the caller never receives an object through which it could release it.
        try
        {
            var columns = _dataVisitor.GetColumnSchema();
            // With no columns _dataBinder stays null, so ModelFactory and any bound read need a
            // non-empty schema.
            if (columns.Count > 0)
            {
                _dataBinder = DataModelBinderFactory.Current.GetBinder<TModel>(columns, typeMapper);
            }
        }
        catch
        {
            _dataVisitor.Dispose();
            throw;
        }
    }

    /// <summary>
    /// This overload resolves the binder from a runtime model type and does not set TrimSpaces,
    /// which therefore stays false.
    /// </summary>
    public AdoDbResultSet(IAdoDbDataVisitor dataVisitor, ITypeMapper typeMapper, Type modelType)
    {
        _dataVisitor = dataVisitor;
        try
        {
            var columns = _dataVisitor.GetColumnSchema();
            if (columns.Count > 0)
            {
                _dataBinder = (IDataModelBinder<TModel>)DataModelBinderFactory.Current.GetBinder(columns, typeMapper, modelType);
            }
        }
        catch
        {
            _dataVisitor.Dispose();
            throw;
        }
    }

    /// <summary>
    /// Disposes the visitor when the result set is collected without having been disposed.
    /// </summary>
    ~AdoDbResultSet()
    {
        Dispose();
    }

    private bool TrimSpaces { get; }

    public IModelFactory<TModel> ModelFactory => _dataBinder.ModelFactory;

    public IModelAccessor<TModel> ModelAccessor => ModelFactory.GetAccessor();

    public TModel Current { get; private set; }

    public bool ContainsListCollection => false;

    object IEnumerator.Current => Current;

    /// <summary>
    /// Returns this instance, so every enumeration shares the same reader position.
    /// </summary>
    public IEnumerator<TModel> GetEnumerator()
    {
        return this;
    }

    public IList GetList()
    {
        return this.ToList();
    }

    public IList<TModel> GetList(int currentIndex, int size)
    {
        if (currentIndex < 0)
        {
            Dispose();
            throw new IndexOutOfRangeException("CurrentIndex should be greater than or equal to zero.");
        }

        var list = new List<TModel>();
        var index = 0;
        // Example with currentIndex 2 and size 3: rows 0 and 1 are advanced past with ignoreData
        // true and are not bound, and rows 2 to 4 are bound and added. Row 5 is then read unbound
        // and the loop breaks, leaving a list of three. A size of 0 reads one row and returns an
        // empty list.
        for (var ignoreData = index < currentIndex || index >= currentIndex + size; MoveNext(ignoreData); ignoreData = index < currentIndex || index >= currentIndex + size)
        {
            if (index >= currentIndex + size)
            {
                break;
            }

            if (!ignoreData) list.Add(Current);
            index++;
        }

        Dispose();
        return list;
    }

    public async Task<IList<TModel>> GetListAsync(int currentIndex, int size, CancellationToken cancellationToken = new CancellationToken())
    {
        if (currentIndex < 0)
        {
            Dispose();
            throw new IndexOutOfRangeException("CurrentIndex should be greater than or equal to zero.");
        }

        var models = new List<TModel>();
        var index = 0;
        // Cancellation is checked before each read. When it is requested, the rows gathered so far
        // are returned after disposal, and no exception is thrown.
        for (var ignoreData = index < currentIndex || index >= currentIndex + size;
             !cancellationToken.IsCancellationRequested && await MoveNextAsync(ignoreData, cancellationToken);
             ignoreData = index < currentIndex || index >= currentIndex + size)
        {
            if (index >= currentIndex + size)
            {
                break;
            }

            if (!ignoreData) models.Add(Current);
            index++;
        }

        await DisposeAsync();
        return models;
    }

    public bool MoveNext()
    {
        return MoveNext(false);
    }

    private bool MoveNext(bool ignoreData)
    {
        if (_dataVisitor.MoveNext())
        {
            if (ignoreData)
            {
                // Skipped rows set Current to default(TModel) and never call the binder.
                Current = default(TModel);
            }
            else
            {
                var modelValue = _dataBinder.BindModel(_dataVisitor.ReadData(), TrimSpaces);
                Current = modelValue;
            }

            return true;
        }

        return false;
    }

    public ValueTask<bool> MoveNextAsync(CancellationToken cancellationToken)
    {
        return MoveNextAsync(false, cancellationToken);
    }

    public void Reset()
    {
        throw new NotSupportedException("ADO.NET DbDataReader does not support reset operations.");
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    public IList<DbColumnInfo> GetColumnSchema()
    {
        return _dataVisitor.GetColumnSchema();
    }

    public void Dispose()
    {
        _dataVisitor.Dispose();
    }

    public IAsyncEnumerator<TModel> GetAsyncEnumerator(CancellationToken cancellationToken = new CancellationToken())
    {
        // The token is kept for the parameterless MoveNextAsync, which await foreach calls.
        _cancellationToken = cancellationToken;
        return this;
    }

    public async ValueTask<bool> MoveNextAsync()
    {
        return await MoveNextAsync(false, _cancellationToken);
    }

    public async ValueTask DisposeAsync()
    {
        await _dataVisitor.DisposeAsync();
    }

    private async ValueTask<bool> MoveNextAsync(bool ignoreData, CancellationToken cancellationToken)
    {
        if (await _dataVisitor.MoveNextAsync(cancellationToken))
        {
            if (ignoreData)
            {
                Current = default(TModel);
            }
            else
            {
                var modelValue = _dataBinder.BindModel(_dataVisitor.ReadData(), TrimSpaces);
                Current = modelValue;
            }

            return true;
        }

        return false;
    }
}
