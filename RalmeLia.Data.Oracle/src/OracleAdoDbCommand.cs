/*
 * Adapts the shared command flow to Oracle. Before the command is built, parameters are reordered,
 * and repeated where needed, to match the names as they appear in the SQL. The driver command gets
 * fetch sizes and, optionally, by-name binding. Non-query counts of -1 are reported as 0. Scalar
 * calls open the connection, run a single-row query, and read the first column through an
 * OracleAdoDbDataVisitor. The visitor is disposed before the connection closes, so it can still
 * copy output parameters.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;

using Oracle.ManagedDataAccess.Client;

using RalmeLia.Commons;

namespace RalmeLia.Data.Oracle;

internal class OracleAdoDbCommand : AdoDbCommand
{
    public OracleAdoDbCommand(string sqlText, IEnumerable<IAdoDbParameter> parameters, bool addExceptionToTransaction, CommandType commandType = CommandType.Text)
           : base(sqlText, parameters, addExceptionToTransaction, commandType)
    {
    }

    protected override string BuildNoExecCommandText(DataContext context, string commandText)
    {
        // Oracle's explain plan only parses and plans the statement, so the text is checked
        // without being executed.
        return "explain plan for " + commandText;
    }

    protected override void PreCreateCommand(DataContext dataContext)
    {
        //NOTE: This is implemented to filter out when provided Parameter collection has more than SQL
        if (Parameters?.Count() > 1)
        {
            var tokenizer = new SqlSyntaxTokenizer(SqlText);
            string paramIdentifier = dataContext.AdoDbSqlProvider.SqlGenerationHelper.ParameterIdentifier.ToString();
            List<IAdoDbParameter> newParams = new();

            // Parameters are collected in the order their names appear as SQL tokens, so a name
            // used twice is added twice to match positional binding. Names match in any case, and
            // a name right before ":=" (e.g. ":p2:=sql%rowcount") is one token with a trailing colon.
            for (var i = 0; i < tokenizer.Tokens.Count; ++i)
            {
                // Only the first parameter with a matching name is taken, so a name repeated in
                // the collection contributes one object per token.
                var p = Parameters.FirstOrDefault(p => string.Equals(p.ParameterName, tokenizer.Tokens[i].TrimEnd(':'), StringComparison.OrdinalIgnoreCase));
                if (p != null)
                    newParams.Add(p);
            }

            // The list is replaced only when the SQL uses names a different number of times than
            // the collection holds; otherwise the original collection and order stand.
            if (newParams.Count > 0 && newParams.Count != Parameters.Count())
                this.Parameters = newParams;
        }
    }

    /// <inheritdoc/>
    public override int ExecuteNonQuery(DataContext dataContext)
    {
        int ret = base.ExecuteNonQuery(dataContext);
        // The driver gives -1 when no affected-row count applies; callers see 0 instead.
        return ret == -1 ? 0 : ret;
    }

    /// <inheritdoc/>
    public override async Task<int> ExecuteNonQueryAsync(DataContext dataContext, CancellationToken cancellationToken = default)
    {
        int ret = await base.ExecuteNonQueryAsync(dataContext, cancellationToken);
        return ret == -1 ? 0 : ret;
    }

    protected override void SetCommandExtraProperties(IDbCommand command, IDataContextOptions options)
    {
        if (command is OracleCommand cmd)
        {
            if (options is OracleDataContextOptions opt)
            {
                // These options apply to every command, while by-name binding below is limited to
                // stored procedures; other commands bind by position, which is why
                // PreCreateCommand orders parameters.
                cmd.InitialLONGFetchSize = opt.InitialLongFetchSize;    // For Long
                cmd.InitialLOBFetchSize = opt.InitialLOBFetchSize;      // For Clob and Blob
                if (this.CommandType == System.Data.CommandType.StoredProcedure && opt.SPBindingByName)
                {
                    cmd.BindByName = true;
                }
            }
        }
    }

    public override object? ExecuteScalar(DataContext dataContext)
    {
        object? ret = null;
        OracleAdoDbDataVisitor? dataVisitor = null;
        dataContext.CurrentConnection.Open();
        try
        {
            // The command and reader pair is handed to the visitor, which then owns disposing
            // both.
            var commandAndReader = (Tuple<DbCommand, DbDataReader>)Execute(dataContext, AdoDbCommandMethod.ExecuteScalar, CommandBehavior.SingleRow);
            dataVisitor = new OracleAdoDbDataVisitor((OracleCommand)commandAndReader.Item1, (OracleDataReader)commandAndReader.Item2, this.Parameters, dataContext.ContextOptions);
            // With no row, ret stays null.
            if (dataVisitor.MoveNext())
            {
                IDataReader reader = dataVisitor.ReadData();
                ret = GetScalarValue(reader, dataContext);
            }
        }
        finally
        {
            // Disposing the visitor closes the reader and copies output parameter values, which
            // needs the open connection, so it comes before Close.
            dataVisitor?.Dispose();
            dataContext.CurrentConnection.Close();
        }
        return ret;
    }

    /// <inheritdoc/>
    public async override Task<object?> ExecuteScalarAsync(DataContext dataContext, CancellationToken cancellationToken = default)
    {
        object? ret = null;
        OracleAdoDbDataVisitor? dataVisitor = null;
        await dataContext.CurrentConnection.OpenAsync(cancellationToken);
        try
        {
            // Unlike the sync path, this uses ExecuteQueryAsync with SingleRow; the visitor
            // handling that follows is the same.
            var commandAndReader = await ExecuteQueryAsync(dataContext, CommandBehavior.SingleRow, cancellationToken);
            dataVisitor = new OracleAdoDbDataVisitor((OracleCommand)commandAndReader.Item1, (OracleDataReader)commandAndReader.Item2, this.Parameters, dataContext.ContextOptions);
            if (await dataVisitor.MoveNextAsync(cancellationToken))
            {
                IDataReader reader = dataVisitor.ReadData();
                ret = GetScalarValue(reader, dataContext);
            }
        }
        finally
        {
            if (dataVisitor != null)
                await dataVisitor.DisposeAsync();
            await dataContext.CurrentConnection.CloseAsync();
        }
        return ret;
    }

    protected override void ConfigDbDataReader(DbDataReader reader, IDataContextOptions options)
    {
        base.ConfigDbDataReader(reader, options);

        // The property is looked up at runtime, so readers without it skip the setting instead of
        // failing.
        var property = reader.GetType().GetProperty("SuppressGetDecimalInvalidCastException");
        if (property != null)
        {
            if (reader is OracleDataReader orclReader && options is OracleDataContextOptions opt)
            {
                // The setter is built as an expression and compiled on every call; nothing is
                // cached between readers.
                ParameterExpression t = Expression.Parameter(typeof(OracleDataReader));
                ParameterExpression p = Expression.Parameter(typeof(bool));

                // t.SuppressGetDecimalInvalidCastException = p
                Expression.Lambda<Action<OracleDataReader, bool>>(
                    Expression.Assign(Expression.MakeMemberAccess(t, property), p), t, p).Compile()(orclReader, opt.SuppressGetDecimalInvalidCastException);
            }
        }
    }

    protected override int GetSqlDbCode(Exception innerException)
    {
        if (innerException is OracleException sqlException)
        {
            // Number is the Oracle error code, for example 1 for ORA-00001.
            return sqlException.Number;
        }

        // Any other exception type yields -1.
        return -1;
    }

    protected override void AddNoMappingParameter(IDbCommand command, IAdoDbParameter parameter)
    {
        Check.NotNull(command, nameof(command));
        Check.NotNull(parameter, nameof(parameter));

        var param = command.CreateParameter();

        param.ParameterName = parameter.ParameterName;
        param.Direction = parameter.Direction;

        // A null Value is sent as DBNull.Value so the database receives SQL NULL.
        if (parameter.Value == null)
            param.Value = DBNull.Value;
        else
            param.Value = parameter.Value;

        if (command.CommandType == CommandType.StoredProcedure &&
            ((OracleCommand)command).BindByName)
        {
            // With by-name binding the leading parameter identifier is stripped, so the name
            // matches the procedure argument name.
            param.ParameterName = OracleTypeMapping.RemoveParameterIdentifier(parameter.ParameterName);
        }

        command.Parameters.Add(param);
    }

    private object? GetScalarValue(IDataReader reader, DataContext dataContext)
    {
        object? ret = reader.GetValue(0);
        // A database NULL becomes null; trimming applies only to non-null values and is controlled
        // by TrimSpaces.
        if (ret?.GetType() == typeof(DBNull))
        {
            return null;
        }
        else if (dataContext.ContextOptions.TrimSpaces)
        {
            ret = this.TrimSpaces(ret);
        }
        return ret;
    }
}
