/*
 * Provides the shared execution pipeline that database-specific providers build on. Each public
 * method asks the subclass for a command, runs it against the owning DataContext, and hands the
 * resulting command and reader to a result wrapper built by the subclass. Query methods return
 * either a typed result set or an untyped data visitor, command methods return an int from
 * non-query execution, scalar methods convert the returned value, and validation methods use
 * parse-only execution. Stored-procedure variants first pass the SQL and parameters through
 * GenerateSqlProcedureLiteral, and every path casts the created command to AdoDbCommand.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Threading;
using System.Threading.Tasks;

namespace RalmeLia.Data;

public abstract class AdoDbProvider : IAdoDbProvider
{
    /// <summary>
    /// Passed to every command execution as the source of connection and transaction state.
    /// </summary>
    protected readonly DataContext _dataContext;

    protected AdoDbProvider(DataContext dataContext)
    {
        _dataContext = dataContext;
    }

    /// <summary>
    /// These three factory methods are what a concrete provider must supply; the wrappers take over
    /// the reader returned by the command.
    /// </summary>
    protected abstract IAdoDbResultSet<TModel> CreateResultSet<TModel>(IDbCommand command, IDataReader reader,
        IEnumerable<IAdoDbParameter> parameters);

    protected abstract IAdoDbDataVisitor CreateDataVisitor(IDbCommand command, IDataReader reader,
        IEnumerable<IAdoDbParameter> parameters);

    /// <summary>
    /// addExceptionToTransaction defaults to true; only the internal query overloads at the end of
    /// the class pass a different value.
    /// </summary>
    protected abstract IAdoDbCommand CreateAdoDbCommand(string sqlText, IEnumerable<IAdoDbParameter> parameters,
        CommandType commandType = CommandType.Text, bool addExceptionToTransaction = true);

    public IAdoDbResultSet<TModel> ExecuteSqlQuery<TModel>(string sqlText, IEnumerable<IAdoDbParameter> parameters,
        CommandBehavior commandBehavior = CommandBehavior.Default)
    {
        var command = (AdoDbCommand)CreateAdoDbCommand(sqlText, parameters);
        // The pair's first item fills the command argument and its second item the reader argument
        // of the wrapper factory.
        var result = command.ExecuteQuery(_dataContext, commandBehavior);
        return CreateResultSet<TModel>(result.Item1, result.Item2, parameters);
    }

    public Task<IAdoDbResultSet<TModel>> ExecuteSqlQueryAsync<TModel>(string sqlText, IEnumerable<IAdoDbParameter> parameters,
        CancellationToken cancellationToken = new CancellationToken())
    {
        // Overloads that take only a token run with CommandBehavior.Default.
        return ExecuteSqlQueryAsync<TModel>(sqlText, parameters, CommandBehavior.Default, cancellationToken);
    }

    public async Task<IAdoDbResultSet<TModel>> ExecuteSqlQueryAsync<TModel>(string sqlText, IEnumerable<IAdoDbParameter> parameters,
        CommandBehavior commandBehavior, CancellationToken cancellationToken = new CancellationToken())
    {
        var command = (AdoDbCommand)CreateAdoDbCommand(sqlText, parameters);
        var result = await command.ExecuteQueryAsync(_dataContext, commandBehavior, cancellationToken);
        return CreateResultSet<TModel>(result.Item1, result.Item2, parameters);
    }

    public IAdoDbDataVisitor ExecuteSqlQuery(string sqlText, IEnumerable<IAdoDbParameter> parameters,
        CommandBehavior commandBehavior = CommandBehavior.Default)
    {
        var command = (AdoDbCommand)CreateAdoDbCommand(sqlText, parameters);
        var result = command.ExecuteQuery(_dataContext, commandBehavior);
        return CreateDataVisitor(result.Item1, result.Item2, parameters);
    }

    public Task<IAdoDbDataVisitor> ExecuteSqlQueryAsync(string sqlText, IEnumerable<IAdoDbParameter> parameters,
        CancellationToken cancellationToken = new CancellationToken())
    {
        return ExecuteSqlQueryAsync(sqlText, parameters, CommandBehavior.Default, cancellationToken);
    }

    public async Task<IAdoDbDataVisitor> ExecuteSqlQueryAsync(string sqlText, IEnumerable<IAdoDbParameter> parameters,
        CommandBehavior commandBehavior, CancellationToken cancellationToken = new CancellationToken())
    {
        var command = (AdoDbCommand)CreateAdoDbCommand(sqlText, parameters);
        var result = await command.ExecuteQueryAsync(_dataContext, commandBehavior, cancellationToken);
        return CreateDataVisitor(result.Item1, result.Item2, parameters);
    }

    public IAdoDbDataVisitor ExecuteSqlProcedure(string sqlText, IEnumerable<IAdoDbParameter> parameters,
        CommandBehavior commandBehavior = CommandBehavior.Default)
    {
        // Runs before the command is built because an override can replace both the SQL text and
        // the parameter sequence. The replaced sequence, not the caller's, is the one handed to
        // the data visitor.
        sqlText = GenerateSqlProcedureLiteral(sqlText, ref parameters);
        var command = (AdoDbCommand)CreateAdoDbCommand(sqlText, parameters, CommandType.StoredProcedure);
        var result = command.ExecuteQuery(_dataContext, commandBehavior);
        return CreateDataVisitor(result.Item1, result.Item2, parameters);
    }

    public Task<IAdoDbDataVisitor> ExecuteSqlProcedureAsync(string sqlText, IEnumerable<IAdoDbParameter> parameters,
        CancellationToken cancellationToken = new CancellationToken())
    {
        return ExecuteSqlProcedureAsync(sqlText, parameters, CommandBehavior.Default, cancellationToken);
    }

    public async Task<IAdoDbDataVisitor> ExecuteSqlProcedureAsync(string sqlText, IEnumerable<IAdoDbParameter> parameters,
        CommandBehavior commandBehavior, CancellationToken cancellationToken = new CancellationToken())
    {
        sqlText = GenerateSqlProcedureLiteral(sqlText, ref parameters);
        var command = (AdoDbCommand)CreateAdoDbCommand(sqlText, parameters, CommandType.StoredProcedure);
        var result = await command.ExecuteQueryAsync(_dataContext, commandBehavior, cancellationToken);
        return CreateDataVisitor(result.Item1, result.Item2, parameters);
    }

    /// <summary>
    /// The base version returns the text unchanged and leaves the parameters alone; providers
    /// override it when their stored-procedure calls need different SQL or parameters.
    /// </summary>
    public virtual string GenerateSqlProcedureLiteral(string sqlText, ref IEnumerable<IAdoDbParameter> parameters)
    {
        return sqlText;
    }

    public int ExecuteSqlCommand(string sqlText, IEnumerable<IAdoDbParameter> parameters)
    {
        var command = (AdoDbCommand)CreateAdoDbCommand(sqlText, parameters);
        return command.ExecuteNonQuery(_dataContext);
    }

    public Task<int> ExecuteSqlCommandAsync(string sqlText, IEnumerable<IAdoDbParameter> parameters,
        CancellationToken cancellationToken = new CancellationToken())
    {
        var command = (AdoDbCommand)CreateAdoDbCommand(sqlText, parameters);
        // Returns the command's task without awaiting it, so an exception thrown while creating
        // the command surfaces synchronously to the caller.
        return command.ExecuteNonQueryAsync(_dataContext, cancellationToken);
    }

    public IAdoDbResultSet<TModel> ExecuteSqlProcedure<TModel>(string sqlText, IEnumerable<IAdoDbParameter> parameters,
        CommandBehavior commandBehavior = CommandBehavior.Default)
    {
        sqlText = GenerateSqlProcedureLiteral(sqlText, ref parameters);
        var command = (AdoDbCommand)CreateAdoDbCommand(sqlText, parameters, CommandType.StoredProcedure);
        var result = command.ExecuteQuery(_dataContext, commandBehavior);
        return CreateResultSet<TModel>(result.Item1, result.Item2, parameters);
    }

    public Task<IAdoDbResultSet<TModel>> ExecuteSqlProcedureAsync<TModel>(string sqlText,
        IEnumerable<IAdoDbParameter> parameters,
        CancellationToken cancellationToken = new CancellationToken())
    {
        return ExecuteSqlProcedureAsync<TModel>(sqlText, parameters, CommandBehavior.Default, cancellationToken);
    }

    public async Task<IAdoDbResultSet<TModel>> ExecuteSqlProcedureAsync<TModel>(string sqlText,
        IEnumerable<IAdoDbParameter> parameters, CommandBehavior commandBehavior,
        CancellationToken cancellationToken = new CancellationToken())
    {
        sqlText = GenerateSqlProcedureLiteral(sqlText, ref parameters);
        var command = (AdoDbCommand)CreateAdoDbCommand(sqlText, parameters, CommandType.StoredProcedure);
        var result = await command.ExecuteQueryAsync(_dataContext, commandBehavior, cancellationToken);
        return CreateResultSet<TModel>(result.Item1, result.Item2,
            parameters);
    }

    /// <summary>
    /// Uses the same literal rewrite as the query variants, but the rewritten parameters are only
    /// used to build the command.
    /// </summary>
    public int ExecuteSqlProcedureCommand(string sqlText, IEnumerable<IAdoDbParameter> parameters)
    {
        sqlText = GenerateSqlProcedureLiteral(sqlText, ref parameters);
        var command = (AdoDbCommand)CreateAdoDbCommand(sqlText, parameters, CommandType.StoredProcedure);
        return command.ExecuteNonQuery(_dataContext);
    }

    public Task<int> ExecuteSqlProcedureCommandAsync(string sqlText, IEnumerable<IAdoDbParameter> parameters,
        CancellationToken cancellationToken = new CancellationToken())
    {
        sqlText = GenerateSqlProcedureLiteral(sqlText, ref parameters);
        var command = (AdoDbCommand)CreateAdoDbCommand(sqlText, parameters, CommandType.StoredProcedure);
        return command.ExecuteNonQueryAsync(_dataContext, cancellationToken);
    }

    public TValue ExecuteSqlScalar<TValue>(string sqlText, IEnumerable<IAdoDbParameter> parameters)
    {
        var value = ((AdoDbCommand)CreateAdoDbCommand(sqlText, parameters)).ExecuteScalar(_dataContext);
        // ValueConvert.TryConvert is tried first. If it fails, a direct cast is used, which throws
        // when the object is not a TValue.
        return ValueConvert.TryConvert<TValue>(value, out var convertedVal) ? convertedVal : (TValue)value;
    }

    public async Task<TValue> ExecuteSqlScalarAsync<TValue>(string sqlText, IEnumerable<IAdoDbParameter> parameters,
        CancellationToken cancellationToken = new CancellationToken())
    {
        var command = (AdoDbCommand)CreateAdoDbCommand(sqlText, parameters);
        var value = await command.ExecuteScalarAsync(_dataContext, cancellationToken);
        return ValueConvert.TryConvert<TValue>(value, out var convertedVal) ? convertedVal : (TValue)value;
    }

    /// <summary>
    /// Delegates to the command's parse-only execution and returns nothing.
    /// </summary>
    public void ExecuteSqlValidation(string sqlText, IEnumerable<IAdoDbParameter> parameters)
    {
        ((AdoDbCommand)CreateAdoDbCommand(sqlText, parameters)).ExecuteParseOnly(_dataContext);
    }

    public Task ExecuteSqlValidationAsync(string sqlText, IEnumerable<IAdoDbParameter> parameters,
        CancellationToken cancellationToken = new CancellationToken())
    {
        return ((AdoDbCommand)CreateAdoDbCommand(sqlText, parameters)).ExecuteParseOnlyAsync(_dataContext, cancellationToken);
    }

    /// <summary>
    /// Lets internal callers set the addExceptionToTransaction flag, which the public overloads
    /// leave at its default of true.
    /// </summary>
    internal IAdoDbResultSet<TModel> ExecuteSqlQuery<TModel>(string sqlText, IEnumerable<IAdoDbParameter> parameters,
        bool addExceptionToTransaction,
        CommandBehavior commandBehavior = CommandBehavior.Default)
    {
        var command = (AdoDbCommand)CreateAdoDbCommand(sqlText, parameters, addExceptionToTransaction: addExceptionToTransaction);
        var result = command.ExecuteQuery(_dataContext, commandBehavior);
        return CreateResultSet<TModel>(result.Item1, result.Item2, parameters);
    }

    internal async Task<IAdoDbResultSet<TModel>> ExecuteSqlQueryAsync<TModel>(string sqlText,
        IEnumerable<IAdoDbParameter> parameters, bool addExceptionToTransaction, CommandBehavior commandBehavior,
        CancellationToken cancellationToken = new CancellationToken())
    {
        var command = (AdoDbCommand)CreateAdoDbCommand(sqlText, parameters, addExceptionToTransaction: addExceptionToTransaction);
        var result = await command.ExecuteQueryAsync(_dataContext, commandBehavior, cancellationToken);
        return CreateResultSet<TModel>(result.Item1, result.Item2, parameters);
    }
}
