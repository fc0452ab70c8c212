/*
 * Wraps a command and its open data reader so callers can step through rows and result sets, then
 * read output parameters. Non-Input parameters are captured at construction, and the column schema
 * is built once from the reader's first result set. Dispose closes the reader first, then copies
 * output values from the command's parameters into the caller's parameter objects, then disposes
 * reader and command. GetOutputParameters reads live values until disposal and the captured ones
 * afterwards.
 */
using System.Data;
using System.Data.Common;

namespace RalmeLia.Data;

public abstract class AdoDbDataVisitor : IAdoDbDataVisitor, IDisposable
{
    protected readonly DbCommand _command;
    protected readonly DbDataReader _reader;
    protected readonly IList<DbColumnInfo> _columnSchema;

    /// <summary>
    /// Holds only non-Input parameters. It is an empty list when parameters is null, which lets
    /// SetValueForOutputParameters return early.
    /// </summary>
    protected readonly List<IAdoDbParameter> _outputParameters;
    protected bool _isDisposed;

    public int FieldCount => _reader.FieldCount;

    public bool HasRows => _reader.HasRows;

    public bool IsClosed => _reader.IsClosed;
    
    protected IDataContextOptions ContextOptions { get; }

    protected AdoDbDataVisitor(
        IDbCommand command,
        IDataReader reader,
        IEnumerable<IAdoDbParameter> parameters,
        IDataContextOptions contextOptions)
    {
        _command = (DbCommand)command;
        _reader = (DbDataReader)reader;

        _outputParameters = new List<IAdoDbParameter>();

        if (parameters != null)
        {
            _outputParameters = parameters.Where(m => m.Direction != ParameterDirection.Input).ToList();
        }

        // This virtual call runs during construction, before ContextOptions is assigned, so an
        // override sees ContextOptions as null. The schema is not rebuilt after NextResult.
        _columnSchema = CreateColumnSchema();
        
        ContextOptions = contextOptions;
    }

    protected virtual IList<DbColumnInfo> CreateColumnSchema()
    {
        var ret = new List<DbColumnInfo>();
        for (int i = 0; i < _reader.FieldCount; i++)
        {
            // Only the ordinal, name, CLR type and provider type name come from the reader; all
            // other fields are fixed defaults.
            var colinfo = new DbColumnInfo(i, _reader.GetName(i), _reader.GetFieldType(i), false, false, false, false,
                null, null, false, _reader.GetDataTypeName(i), 0, null, false, false, 0, 0, false);

            ret.Add(colinfo);
        }

        return ret;
    }

    public virtual IDataReader ReadData() => _reader;

    public IList<DbColumnInfo> GetColumnSchema() => _columnSchema;

   
    public virtual bool MoveNext()
    {
        if (_reader.IsClosed) return false;

        return _reader.Read();
    }

    public virtual Task<bool> MoveNextAsync()
    {
        return MoveNextAsync(default);
    }

    public virtual Task<bool> MoveNextAsync(CancellationToken cancellationToken)
    {
        if (_reader.IsClosed) return Task.FromResult(false);

        return _reader.ReadAsync(cancellationToken);
    }
    
    public virtual bool NextResult()
    {
        return _reader.NextResult();
    }

    public virtual Task<bool> NextResultAsync(CancellationToken cancellationToken = default)
    {
        return _reader.NextResultAsync(cancellationToken);
    }
    
    /// <summary>
    /// Reads values until the visitor is disposed; after that, the values set during disposal are
    /// returned.
    /// </summary>
    public virtual IReadOnlyList<IAdoDbParameter> GetOutputParameters()
    {
        if (!_isDisposed)
        {
             SetValueForOutputParameters();
        }

        return _outputParameters;
    }
    
    /// <summary>
    /// The flag is set first so repeated calls return immediately. The reader is closed before
    /// output values are copied, so values the provider sets on close are captured. The command is
    /// cancelled before disposal.
    /// </summary>
    public virtual void Dispose()
    {
        if (_isDisposed)
            return;


        _isDisposed = true;

        if (_reader != null)
        {
            if (!_reader.IsClosed)
            {
                _reader.Close();
            }

            SetValueForOutputParameters();

            _reader.Dispose();
        }

        if (_command != null)
        {
            _command.Cancel();
            _command.Dispose();
        }

       
    }

    public virtual async Task DisposeAsync()
    {
        if (_isDisposed)
            return;
        
        _isDisposed = true;

        if (_reader != null)
        {
            if (!_reader.IsClosed)
            {
                await _reader.CloseAsync();
            }

            SetValueForOutputParameters();

            await _reader.DisposeAsync();
        }

        if (_command != null)
        {
            _command.Cancel();
            await _command.DisposeAsync();
        }

      
    }

    /// <summary>
    /// Parameters whose names are not in the command's collection keep their previous value.
    /// </summary>
    protected virtual void SetValueForOutputParameters()
    {
        if (_outputParameters.Count < 1 || _command == null || _command.Parameters.Count < 1)
            return;
        foreach (var p in _outputParameters)
        {
            if (_command.Parameters.Contains(p.ParameterName))
            {
                ((AdoDbParameter)p).Value = 
                    GetOutputValue(_command.Parameters[p.ParameterName], p.ClrType);
            }
        }
    }

    /// <summary>
    /// Unlike AdoDbCommand.TrimSpaces, this trims all trailing whitespace, and only for parameters
    /// whose ClrType is string. DBNull is returned as is, not converted to null.
    /// </summary>
    protected object? GetOutputValue(DbParameter dbParameter, Type valueType)
    {
        object? outValue = dbParameter.Value;
        if (ContextOptions.TrimSpaces &&
            outValue != null &&
            outValue != DBNull.Value && 
            valueType == typeof(string))
        {
            outValue = outValue.ToString()?.TrimEnd();
        }

        return outValue;
    }
}
