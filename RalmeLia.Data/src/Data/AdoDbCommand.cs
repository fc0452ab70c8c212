/*
 * Runs one SQL statement or stored procedure against a DataContext's current connection. Every
 * path builds its command the same way: it runs a pre-create hook, sets text, type, transaction
 * and timeout, and adds parameters last. It then logs the command, executes it, and copies output
 * parameter values back into the caller's parameter objects. Non-query and scalar calls open and
 * close the connection around execution and dispose the command. Query calls hand the command and
 * open reader to the caller instead. Failures are optionally recorded on the active
 * AdoDbTransaction and rethrown as DbExecuteException carrying the command text and a provider
 * code.
 */
using System.Collections;
using System.Data;
using System.Data.Common;
using System.Text.RegularExpressions;
using System.Transactions;
using RalmeLia.Commons;

namespace RalmeLia.Data;

/// <summary>
/// SQLを実行する
/// </summary>
internal class AdoDbCommand : IAdoDbCommand
{
    /// <summary>
    /// sqlText must be non-null. parameters may be null, because CreateParameters and
    /// SetOutputParameterValue both return early when it is.
    /// </summary>
    public AdoDbCommand(
        string sqlText,
        IEnumerable<IAdoDbParameter> parameters,
        bool addExceptionToTransaction,
        CommandType commandType = CommandType.Text)
    {
        Check.NotNull(sqlText, nameof(sqlText));
        SqlText = sqlText;
        Parameters = parameters;
        CommandType = commandType;
        AddExceptionToTransaction = addExceptionToTransaction;
    }

    public virtual string SqlText { get; set; }

    public virtual IEnumerable<IAdoDbParameter> Parameters { get; set; }
   
    public CommandType CommandType { get; }

    public CommandBehavior CommandBehavior { get; set; }

    /// <summary>
    /// If true, the exception will be logged for the transaction if an exception although one is in force
    /// Typically, this will be true for statements that update data
    /// but for SELECTS, this will be false since a transaction failure occurs for no reason at all
    /// </summary>
    public bool AddExceptionToTransaction { get; }

    /// <summary>
    /// Does not open the connection. The returned command and reader stay alive and belong to the
    /// caller, because Execute skips disposal for the reader case.
    /// </summary>
    public virtual Tuple<DbCommand, DbDataReader> ExecuteQuery(
        DataContext dataContext,
        CommandBehavior commandBehavior = CommandBehavior.Default)
    {
        return (Tuple<DbCommand, DbDataReader>)Execute(
            dataContext,
            AdoDbCommandMethod.ExecuteReader,
            commandBehavior);
    }

    /// <summary>
    /// Unlike the non-query paths, nothing is disposed and no output values are copied on success.
    /// The command and reader pair passes to the caller.
    /// </summary>
    public virtual async Task<Tuple<DbCommand, DbDataReader>> ExecuteQueryAsync(
        DataContext dataContext,
        CommandBehavior commandBehavior = CommandBehavior.Default,
        CancellationToken cancellationToken = default)
    {
        var dbCommand = CreateCommand(dataContext);
        TrackLogger.ExcuteSqlLog(dbCommand);
        try
        {
            var reader = await dbCommand.ExecuteReaderAsync(commandBehavior, cancellationToken);
            ConfigDbDataReader(reader, dataContext.ContextOptions);
            return new Tuple<DbCommand, DbDataReader>(dbCommand, reader);
        }
        catch (Exception e)
        {
            if (dataContext.CurrentTransaction is AdoDbTransaction adoDbTransaction && AddExceptionToTransaction)
            {
                adoDbTransaction.LogException(e);
            }

            throw new DbExecuteException(e, dbCommand.CommandText, GetSqlDbCode(e));
        }
    }

    /// <summary>
    /// The connection is opened here and closed in finally, so it is released whether Execute
    /// returns or throws.
    /// </summary>
    public virtual int ExecuteNonQuery(DataContext dataContext)
    {
        dataContext.CurrentConnection.Open();
        try
        {
            return (int)Execute(
                dataContext,
                AdoDbCommandMethod.ExecuteNonQuery,
                CommandBehavior.Default);
        }
        finally
        {
            dataContext.CurrentConnection.Close();
        }
    }

    /// <summary>
    /// Repeats Execute's logic inline so it can await. The order is open, create, log, execute,
    /// copy outputs, then clear parameters, dispose the command and close the connection.
    /// </summary>
    public virtual async Task<int> ExecuteNonQueryAsync(
        DataContext dataContext,
        CancellationToken cancellationToken = default)
    {
        await dataContext.CurrentConnection.OpenAsync(cancellationToken);
        var dbCommand = CreateCommand(dataContext);
        TrackLogger.ExcuteSqlLog(dbCommand);
        try
        {
            var ret = await dbCommand.ExecuteNonQueryAsync(cancellationToken);
            SetOutputParameterValue(Parameters, dbCommand.Parameters, dataContext.ContextOptions, dataContext.AdoDbSqlProvider.SqlGenerationHelper);
            return ret;
        }
        catch (Exception e)
        {
            if (dataContext.CurrentTransaction is AdoDbTransaction adoDbTransaction && AddExceptionToTransaction)
            {
                adoDbTransaction.LogException(e);
            }

            throw new DbExecuteException(e, dbCommand.CommandText, GetSqlDbCode(e));
        }
        finally
        {
            // Parameters are cleared before disposal so the DbParameter objects no longer belong
            // to this command's collection.
            dbCommand.Parameters?.Clear();
            await dbCommand.DisposeAsync();
            await dataContext.CurrentConnection.CloseAsync();
        }
    }

    public virtual object? ExecuteScalar(DataContext dataContext)
    {
        dataContext.CurrentConnection.Open();
        try
        {
            return Execute(
                dataContext,
                AdoDbCommandMethod.ExecuteScalar,
                CommandBehavior.Default);
        }
        finally
        {
            dataContext.CurrentConnection.Close();
        }
    }

    public virtual async Task<object?> ExecuteScalarAsync(
        DataContext dataContext,
        CancellationToken cancellationToken = default)
    {
        await dataContext.CurrentConnection.OpenAsync(cancellationToken);
        var dbCommand = CreateCommand(dataContext);
        TrackLogger.ExcuteSqlLog(dbCommand);
        try
        {
            var ret = await dbCommand.ExecuteScalarAsync(cancellationToken);
            // DBNull is mapped to null, so a SQL NULL and an empty result both reach the caller as
            // null.
            if(ret?.GetType()==typeof(DBNull)) ret=null;
            
            if (dataContext.ContextOptions.TrimSpaces && ret != null)
            {
                ret = TrimSpaces(ret);
            }
            SetOutputParameterValue(Parameters, dbCommand.Parameters, dataContext.ContextOptions, dataContext.AdoDbSqlProvider.SqlGenerationHelper);
            return ret;
        }
        catch (Exception e)
        {
            if (dataContext.CurrentTransaction is AdoDbTransaction adoDbTransaction && AddExceptionToTransaction)
            {
                adoDbTransaction.LogException(e);
            }

            throw new DbExecuteException(e, dbCommand.CommandText, GetSqlDbCode(e));
        }
        finally
        {
            dbCommand.Parameters?.Clear();
            await dbCommand.DisposeAsync();
            await dataContext.CurrentConnection.CloseAsync();
        }
    }

    /// <summary>
    /// Does not open the connection or log. The base BuildNoExecCommandText returns the text
    /// unchanged, so the statement itself runs unless a derived class rewrites it.
    /// </summary>
    public virtual void ExecuteParseOnly(DataContext dataContext)
    {
        var dbCommand = CreateCommand(dataContext);
        dbCommand.CommandText = BuildNoExecCommandText(dataContext, dbCommand.CommandText);
        dbCommand.ExecuteNonQuery();
    }

    public virtual Task ExecuteParseOnlyAsync(
        DataContext dataContext,
        CancellationToken cancellationToken = default)
    {
        var dbCommand = CreateCommand(dataContext);
        dbCommand.CommandText = BuildNoExecCommandText(dataContext, dbCommand.CommandText);
        return dbCommand.ExecuteNonQueryAsync(cancellationToken);
    }

    protected virtual string BuildNoExecCommandText(
        DataContext context,
        string commandText)
    {
        return commandText;
    }

    /// <summary>
    /// This is the shared synchronous path. toBeDispose is true only for the reader case, where the
    /// command must outlive this call. In that case output values are not copied and the command is
    /// neither cleared nor disposed.
    /// </summary>
    protected virtual object? Execute(
        DataContext dataContext,
        AdoDbCommandMethod executeMethod,
        CommandBehavior commandBehavior = CommandBehavior.Default)
    {
        var command = CreateCommand(dataContext);
        TrackLogger.ExcuteSqlLog(command);
        object ret;

        bool toBeDispose = false;
        try
        {
            switch (executeMethod)
            {
                case AdoDbCommandMethod.ExecuteNonQuery:
                    ret = command.ExecuteNonQuery();
                    break;
                case AdoDbCommandMethod.ExecuteScalar:
                    ret = command.ExecuteScalar();
                    if(ret?.GetType()==typeof(DBNull)) ret=null;

                    // Only string results change, and only trailing ' ' characters are removed.
                    // For example, "ABC  " becomes "ABC".
                    if (dataContext.ContextOptions.TrimSpaces && ret != null)
                    {
                        ret = TrimSpaces(ret);
                    }
                    break;
                case AdoDbCommandMethod.ExecuteReader:
                    var reader = command.ExecuteReader(commandBehavior);
                    ConfigDbDataReader(reader, dataContext.ContextOptions);
                    ret = new Tuple<DbCommand, DbDataReader>(command, reader);
                    toBeDispose = true;
                    break;
                default:
                    throw new NotSupportedException();
            }

            if (!toBeDispose)
            {
                SetOutputParameterValue(Parameters, command.Parameters, dataContext.ContextOptions, dataContext.AdoDbSqlProvider.SqlGenerationHelper);
            }

            return ret;
        }
        catch (Exception e)
        {
            // The exception is recorded on the transaction only when this command was created with
            // AddExceptionToTransaction. It is always rethrown wrapped, with GetSqlDbCode
            // supplying the code, which is -1 in this base class.
            if (dataContext.CurrentTransaction is AdoDbTransaction adoDbTransaction && AddExceptionToTransaction)
            {
                adoDbTransaction.LogException(e);
            }

            throw new DbExecuteException(e, command.CommandText, GetSqlDbCode(e));
        }
        finally
        {
            if (!toBeDispose)
            {
                command.Parameters?.Clear();
                command.Dispose();
            }
        }
    }

    private void SetOutputParameterValue(
        IEnumerable<IAdoDbParameter> adoparameters,
        IDataParameterCollection dbParameters,
        IDataContextOptions contextOptions,
        ISqlGenerationHelper helper)
    {
        if (adoparameters == null) return;
        foreach (var p in adoparameters.Where(m => m.Direction != ParameterDirection.Input).ToList())
        {
            var outputPValueObject = dbParameters[p.ParameterName];

            if (outputPValueObject == null && !string.IsNullOrWhiteSpace(p.ParameterName))
            {
                if (p.ParameterName.StartsWith(helper.ParameterIdentifier.ToString() ?? ""))
                {
                    // Exactly one character is removed, which assumes a single-character
                    // identifier prefix.
                    var name = p.ParameterName[1..];
                    outputPValueObject = dbParameters[name];
                }
            }

            var pValue = ((IDataParameter)outputPValueObject).Value;

            if (contextOptions.TrimSpaces && pValue != null)
            {
                pValue = TrimSpaces(pValue);
            }

            ((AdoDbParameter)p).Value = pValue;
        }
    }

    /// <summary>
    /// Parameters are created last because array parameters rewrite CommandText. Setting SqlText
    /// after them would discard the expanded list.
    /// </summary>
    protected virtual DbCommand CreateCommand(DataContext dataContext)
    {
        PreCreateCommand(dataContext);
        var connection = dataContext.CurrentConnection;
        var command = connection.DbConnection.CreateCommand();
        command.CommandText = SqlText;
        command.CommandType = CommandType;
        if (dataContext.CurrentTransaction != null)
        {
            command.Transaction = connection.CurrentTransaction.DbTransaction;
        }

        // A negative option leaves the provider's default timeout in place, while zero is passed
        // through.
        if (dataContext.ContextOptions.CommandTimeout >= 0)
        {
            command.CommandTimeout = dataContext.ContextOptions.CommandTimeout;
        }

        SetCommandExtraProperties(command, dataContext.ContextOptions);

        CreateParameters(dataContext, command);
        return command;
    }

    protected virtual void SetCommandExtraProperties(
       IDbCommand command, IDataContextOptions options)
    {
        // no-op
    }

    protected virtual void PreCreateCommand(DataContext dataContext)
    {
        //no-op
    }

    /// <summary>
    /// Enumerable values other than string and byte[] are inlined into the SQL as literal lists,
    /// except for stored procedures. A string is IEnumerable&lt;char&gt; and byte[] is a single
    /// binary value, so both are bound normally. A mapping found by TypeName wins over one found by
    /// ClrType, and parameters with no mapping go to AddNoMappingParameter.
    /// </summary>
    protected virtual void CreateParameters(DataContext dataContext, IDbCommand command)
    {
        if (Parameters == null) return;
        var typeMapper = dataContext.AdoDbSqlProvider.TypeMapper;
        foreach (var p in Parameters)
        {
            var arrayValue = typeof(IEnumerable).IsAssignableFrom(p.ClrType);
            if (arrayValue && p.ClrType != typeof(String) &&
                p.ClrType != typeof(Byte[]) && command.CommandType != CommandType.StoredProcedure)
            {
                CreateArrayParameter(command, typeMapper, p, (IEnumerable)p.Value);
            }
            else
            {
                TypeMapping? typemapping = !string.IsNullOrWhiteSpace(p.TypeName) ? typeMapper.FindMapping(p.TypeName) : typeMapper.FindMapping(p.ClrType);

                if (typemapping != null)
                {
                    AdoDbParameterBuilder.AddDbParameter((DbCommand)command, typemapping, p);
                }
                else
                {
                    AddNoMappingParameter(command, p);
                }
            }
        }
    }

    protected virtual void CreateArrayParameter(
        IDbCommand command,
        ITypeMapper typeMapper,
        IAdoDbParameter parameter,
        IEnumerable value)
    {
        command.CommandText = CreateArrayParameter(command.CommandText, typeMapper, parameter.ParameterName, value);
    }

    /*
     * Handling parameters without any mapping is a last resort, which is also problematic.
     * JDBC at least offers setObject but this is missing in ADO.NET.
     */
    protected virtual void AddNoMappingParameter(IDbCommand command, IAdoDbParameter parameter)
        => AdoDbParameterBuilder.AddDbParameter((DbCommand)command, parameter);

    protected string CreateArrayParameter(string sqlText, ITypeMapper typeMapper, string parameterName, IEnumerable? value)
    {
        var list = new List<string>();

        if (value != null)
        {
            var arrayEnum = value.GetEnumerator();
            while (arrayEnum.MoveNext())
            {
                if (arrayEnum.Current != null)
                {
                    var mapping = typeMapper.FindMapping(arrayEnum.Current.GetType());
                    list.Add(mapping.GenerateSqlLiteral(arrayEnum.Current));
                }
                else
                {
                    list.Add("NULL");
                }
            }
        }
        else
        {
            list.Add("NULL");
        }

        string paramValue = string.Join(", ", list);

        // The trailing lookahead stops "@id" from matching the start of "@idx". Every remaining
        // occurrence in the text is replaced.
        var regex = new Regex("(?![a-zA-Z0-9_])" + parameterName + "(?![a-zA-Z0-9_])");

        return regex.Replace(sqlText, paramValue);
    }

    protected virtual void ConfigDbDataReader(DbDataReader reader, IDataContextOptions options)
    {
    }

    /// <summary>
    /// Non-string values are returned unchanged. Only spaces are trimmed, not tabs or other
    /// whitespace.
    /// </summary>
    protected object TrimSpaces(object value)
    {
        if (value != null)
        {
            string? v = value as string;
            if (v != null)
            {
                value = v.TrimEnd(' ');
            }
        }

        return value;
    }

    /// <summary>
    /// Derived classes can override this to extract a provider error number, which is carried into
    /// DbExecuteException.
    /// </summary>
    protected virtual int GetSqlDbCode(Exception innerException)
        => -1;
}
