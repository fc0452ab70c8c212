/*
 * Adapts the shared ADO command and connection to PostgreSQL through Npgsql. CreateParameters
 * turns a collection parameter that alone fills an IN (...) list into an array parameter, and maps
 * every other parameter by type name or by CLR type. Non-query runs report -1 as 0. When a
 * ReturnValue parameter exists, they run as scalar queries and the result lands in that parameter.
 * Error codes are read from NpgsqlException.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Linq.Expressions;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Npgsql;
using NpgsqlTypes;

namespace RalmeLia.Data.PostgreSql;
internal class PostgreSqlAdoDbCommand : AdoDbCommand
{
  public PostgreSqlAdoDbCommand(string sqlText, IEnumerable<IAdoDbParameter> parameters, bool addExceptionToTransaction, CommandType commandType = CommandType.Text)
      : base(sqlText, parameters, addExceptionToTransaction, commandType)
  {
  }

  /// <summary>
  /// EXPLAIN returns the plan without running the statement, e.g. select 1 becomes explain select
  /// 1.
  /// </summary>
  protected override string BuildNoExecCommandText(DataContext context, string commandText)
  {
    return "explain " + commandText;
  }

  protected override void CreateParameters(DataContext dataContext, IDbCommand command)
  {
    if (Parameters == null)
    {
      return;
    }
    ITypeMapper typeMapper = dataContext.AdoDbSqlProvider.TypeMapper;
    foreach (IAdoDbParameter parameter in Parameters)
    {
      // Strings and byte arrays implement IEnumerable but bind as single text and bytea values, so
      // they are excluded. Any other collection becomes an array parameter only when it is the
      // whole IN list, e.g. @ids in where id in (@ids).
      if (typeof(IEnumerable).IsAssignableFrom(parameter.ClrType) && parameter.ClrType != typeof(string) && parameter.ClrType != typeof(byte[]) && IsInOperatorParam(parameter.ParameterName, command.CommandText))
      {
        CreateArrayParameter(command, typeMapper, parameter, (IEnumerable)parameter.Value);
        continue;
      }
      // A non-blank TypeName wins over the CLR type; if neither yields a mapping, the parameter is
      // added without one.
      TypeMapping typeMapping = (string.IsNullOrWhiteSpace(parameter.TypeName) ? typeMapper.FindMapping(parameter.ClrType) : typeMapper.FindMapping(parameter.TypeName));
      if (typeMapping != null)
      {
        AdoDbParameterBuilder.AddDbParameter((DbCommand)command, typeMapping, parameter);
      }
      else
      {
        AdoDbParameterBuilder.AddDbParameter((DbCommand)command, parameter);
      }
    }
  }

  private bool IsInOperatorParam(string paramName, string commandText)
  {
    // The pattern needs whitespace, then IN in any letter case, then parentheses holding only the
    // name, so x IN(@p) matches and in (@p, @q) does not.
    Regex regex = new Regex("[\\s]+[i|I][n|N][\\s]*\\([\\s]*" + paramName + "[\\s]*\\)");
    return regex.IsMatch(commandText);
  }

  public override int ExecuteNonQuery(DataContext dataContext)
  {
    var result = base.ExecuteNonQuery(dataContext);
    // ADO.NET returns -1 when no row count applies; that value is reported as 0.
    if (result == -1)
    {
      return 0;
    }
    return result;
  }

  public override async Task<int> ExecuteNonQueryAsync(DataContext dataContext, CancellationToken cancellationToken = default(CancellationToken))
  {
    // The first ReturnValue parameter, if any, takes the ExecuteScalarAsync result, and the call
    // then reports 0 rows.
    IAdoDbParameter returnParamter = (from m in Parameters ?? Enumerable.Empty<IAdoDbParameter>()
                                      where m.Direction == ParameterDirection.ReturnValue
                                      select m).FirstOrDefault();
    if (returnParamter != null)
    {
      object returnValue = await base.ExecuteScalarAsync(dataContext, cancellationToken);
      ((AdoDbParameter)returnParamter).Value = returnValue;
      return 0;
    }
    int result = await base.ExecuteNonQueryAsync(dataContext, cancellationToken);
    return (result == -1) ? 0 : result;
  }

  protected override object Execute(DataContext dataContext, AdoDbCommandMethod executeMethod, CommandBehavior commandBehavior = CommandBehavior.Default)
  {
    if (executeMethod != AdoDbCommandMethod.ExecuteNonQuery)
    {
      return base.Execute(dataContext, executeMethod, commandBehavior);
    }
    IAdoDbParameter returnParamter = (from m in Parameters ?? Enumerable.Empty<IAdoDbParameter>()
                                      where m.Direction == ParameterDirection.ReturnValue
                                      select m).FirstOrDefault();
    if (returnParamter != null)
    {
      // Same rule as ExecuteNonQueryAsync: the scalar result goes into the return parameter and 0
      // becomes the row count.
      executeMethod = AdoDbCommandMethod.ExecuteScalar;
    }
    object result = base.Execute(dataContext, executeMethod, commandBehavior);
    if (returnParamter != null)
    {
      ((AdoDbParameter)returnParamter).Value = result;
      result = 0;
    }
    return result;
  }

  protected override int GetSqlDbCode(Exception innerException)
  {
    if (innerException is NpgsqlException npgsqlEx)
    {
      // Any other exception type yields -1.
      return npgsqlEx.ErrorCode;
    }

    return -1;
  }
}

public class PostgreSqlAdoDbConnection : AdoDbConnection
{
  public PostgreSqlAdoDbConnection(string connectionString)
      : base(connectionString)
  { }

  public PostgreSqlAdoDbConnection(NpgsqlConnection sqlConnection)
      : base(sqlConnection)
  { }

  protected override DbConnection CreateDbConnection()
  {
    return new NpgsqlConnection(ConnectionString);
  }
}
