/*
 * Wrapper that implements ISqlBuilder by forwarding each member to the builder given in its
 * constructor. Reset and Clone return whatever the inner builder returns, so chained calls after
 * them continue on the inner builder or its clone, not on the wrapper.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace RalmeLia.Data;

internal class SqlBuilderComb : ISqlBuilder
{
    /// <summary>
    /// This class does not derive from SqlBuilderBase, so passing a wrapper to the SqlBuilder
    /// helpers that take a builder fails their cast.
    /// </summary>
    protected ISqlBuilder _builder;
    public SqlBuilderComb(ISqlBuilder builder)
    {
        _builder = builder;
    }

    public string Name => _builder.Name;

    public SqlStatementType SqlType => _builder.SqlType;

    public IReadOnlyDictionary<string, ISqlParameter> UsedParameters => _builder.UsedParameters;

    public bool AddParameters(params ISqlParameter[] parameters)
    {
        return _builder.AddParameters(parameters);
    }

    public ISqlBuilder Clone()
    {
        return _builder.Clone();
    }

    public string GetParameterPlacehold(string name)
    {
        return _builder.GetParameterPlacehold(name);
    }

    public ISqlBuilder Reset()
    {
        return _builder.Reset();
    }

    public ISqlReadOnlyBuilder ToReadOnly()
    {
        return _builder.ToReadOnly();
    }

    public string ToSqlString(DataContext context)
    {
        return _builder.ToSqlString(context);
    }

    public bool Validate(DataContext context, bool throwError = true)
    {
        return _builder.Validate(context, throwError);
    }

    public Task<bool> ValidateAsync(DataContext context, bool throwError = true)
    {
        return _builder.ValidateAsync(context, throwError);
    }

    public Task<bool> ValidateAsync(DataContext context, bool throwError, CancellationToken cancellationToken = default)
    {
        return _builder.ValidateAsync(context, throwError, cancellationToken);
    }
}
