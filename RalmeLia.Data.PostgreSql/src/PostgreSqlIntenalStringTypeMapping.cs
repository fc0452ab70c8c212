using Npgsql;
using NpgsqlTypes;
using System;
using System.Data;
using System.Data.Common;

namespace RalmeLia.Data.PostgreSql;

/// <summary>
/// The mapping a CLR string gets when no column type is named: sent as text.
/// </summary>
public class PostgreSqlIntenalStringTypeMapping : PostgreSqlStringTypeMapping
{
  public PostgreSqlIntenalStringTypeMapping()
      : base("text", NpgsqlDbType.Text)
  {
  }
}
