/*
 * Shared core of the statement builders. Subclasses supply SqlType and the SqlBuildStatement, and
 * this class turns that statement into SQL text for a DataContext and validates it against the
 * database. ToSqlString caches the generated SqlSyntaxDescription and the parameters it uses, and
 * rebuilds them only when the statement's Version or the context's DatabaseType changes. Validate
 * and ValidateAsync call ToSqlString first, so the cache is current, then run the SQL through the
 * provider. Reset clears both the statement and the cache.
 */
using RalmeLia.Commons;
using RalmeLia.Data;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

namespace RalmeLia.Data;

public abstract class SqlBuilderBase : ISqlBuilder
{
    /// <summary>
    /// These four fields are the cache filled by ToSqlString. _version starts at -1 and Reset sets
    /// it back to -1.
    /// </summary>
    protected SqlSyntaxDescription _description;
    protected Dictionary<string, ISqlParameter> _usedParameters;
    protected DatabaseType _dbType;
    protected int _version = -1;

    public SqlBuilderBase(string name)
    {
        Name = name;
        _usedParameters = new Dictionary<string, ISqlParameter>(StringComparer.OrdinalIgnoreCase);
    }

    public string Name { get; }

    public abstract SqlStatementType SqlType { get; }

    internal ISqlParameter[] BuilderParameters => Statement.Parameters;
    public IReadOnlyDictionary<string, ISqlParameter> UsedParameters => _usedParameters;

    internal abstract SqlBuildStatement Statement { get; }

    public bool AddParameters(params ISqlParameter[] parameters)
    {
        return Statement.AddParameters(parameters);
    }

    public string GetParameterPlacehold(string name)
    {
        return Statement.GetParameterPlacehold(name);
    }

    public abstract ISqlBuilder Clone();

    /// <summary>
    /// After Reset, the next ToSqlString compares the statement's Version against -1 instead of the
    /// previously cached version.
    /// </summary>
    public ISqlBuilder Reset()
    {
        _usedParameters.Clear();
        Statement.Clear();
        _version = -1;
        return this;
    }

    public ISqlReadOnlyBuilder ToReadOnly()
    {
        return new SqlReadOnlyBuilder(Name, SqlType, Statement.Clone());
    }

    public virtual string ToSqlString(DataContext context)
    {
        // Example: after a call while Version is 3, a second call with a context of the same
        // DatabaseType returns the cached SqlText. A change that moves Version to 4, or a context
        // with another DatabaseType, triggers a rebuild.
        if (Statement.Version != _version || context.ContextOptions.DatabaseType != _dbType)
        {
            var builderGenerator = context.AdoDbSqlProvider.SqlStatementFactory.GetBuilderGenerator(SqlType);
            _description = builderGenerator.Create(Statement);

            // When the generator reports which parameters the SQL uses, only statement parameters
            // whose Name appears there are kept; when it reports none, all statement parameters
            // are kept. Keys compare case-insensitively, so two parameters whose names differ only
            // by case make ToDictionary throw ArgumentException.
            if (_description.Parameters.Count != 0)
            {
                _usedParameters = Statement.Parameters.Where(m => _description.Parameters.ContainsKey(m.Name)).ToDictionary(m => m.Name, m => (ISqlParameter)m, StringComparer.OrdinalIgnoreCase);
            }
            else
            {
                _usedParameters = Statement.Parameters.ToDictionary(m => m.Name, m => (ISqlParameter)m, StringComparer.OrdinalIgnoreCase);
            }
            _version = Statement.Version;
            _dbType = context.ContextOptions.DatabaseType;
        }

        return _description.SqlText;
    }

    public virtual bool Validate(DataContext context, bool throwError = true)
    {
        // With throwError true, any exception from SQL generation, the connection or execution
        // reaches the caller; with false, each one becomes a false result. A true result means
        // validation ran without throwing.
        if (throwError)
        {
            return OnValidation(context);
        }

        try
        {
            return OnValidation(context);
        }
        catch (Exception)
        {
            return false;
        }
    }

    public virtual Task<bool> ValidateAsync(DataContext context, bool throwError = true)
    {
        return ValidateAsync(context, throwError, default);
    }

    /// <summary>
    /// This overload behaves like Validate, but awaits the async path and passes the token through
    /// to opening the connection and executing the validation.
    /// </summary>
    public virtual async Task<bool> ValidateAsync(DataContext context, bool throwError, CancellationToken cancellationToken = default)
    {
        if (throwError)
        {
            return await OnValidationAsync(context, cancellationToken);
        }

        try
        {
            return await OnValidationAsync(context, cancellationToken);

        }
        catch (Exception)
        {
            return false;
        }
    }

    private bool OnValidation(DataContext context)
    {
        ToSqlString(context);
        // Each used parameter must implement ISqlBuilderParameter to supply its ParameterName. Its
        // value is its DataType's DefaultValue(), and its direction is always Input.
        var parameters = _usedParameters.Select(m =>
        new AdoDbParameter(((ISqlBuilderParameter)m.Value).ParameterName,  m.Value.DataType.DefaultValue(), m.Value.DataType, System.Data.ParameterDirection.Input)).ToList();

        var adoDbProvider = context.AdoDbProviderFactory.GetAdoDbProvider();

        // Open is called before the try, so if Open throws, Close is not reached. Once the
        // connection is open, the finally block closes it even when validation throws.
        context.CurrentConnection.Open();

        try
        {
            adoDbProvider.ExecuteSqlValidation(_description.SqlText, parameters);
        }
        finally
        {
            context.CurrentConnection.Close();
        }
        return true;
    }

    private async Task<bool> OnValidationAsync(DataContext context, CancellationToken cancellationToken = default)
    {
        ToSqlString(context);
        var parameters = _usedParameters.Select(m =>
        new AdoDbParameter(((ISqlBuilderParameter)m.Value).ParameterName, m.Value.DataType.DefaultValue(), m.Value.DataType, System.Data.ParameterDirection.Input)).ToList();

        var adoDbProvider = context.AdoDbProviderFactory.GetAdoDbProvider();

        await context.CurrentConnection.OpenAsync(cancellationToken);

        try
        {
            await adoDbProvider.ExecuteSqlValidationAsync(_description.SqlText, parameters, cancellationToken);
        }
        finally
        {
            await context.CurrentConnection.CloseAsync();
        }
        return true;
    }
}
