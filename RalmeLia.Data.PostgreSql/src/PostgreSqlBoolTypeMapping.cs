using Npgsql;
using NpgsqlTypes;
using System;
using System.Data;
using System.Data.Common;

namespace RalmeLia.Data.PostgreSql;

/// <summary>
/// Maps boolean; literals are TRUE and FALSE.
/// </summary>
public class PostgreSqlBoolTypeMapping(string storeType, Type clrType) : PostgreSqlTypeMapping(storeType, clrType, NpgsqlDbType.Boolean)
{
  /// <summary>
  /// Clone keeps the CLR type. The literal casts the value to bool, so a boxed bool is expected.
  /// </summary>
  public override TypeMapping Clone(string dbTypeName, int? size)
      => new PostgreSqlBoolTypeMapping(dbTypeName, ClrType);

  protected override string GenerateNonNullSqlLiteral(object value)
      => (bool)value ? "TRUE" : "FALSE";
}
