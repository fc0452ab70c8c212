using Npgsql;
using NpgsqlTypes;
using System;
using System.Data;
using System.Data.Common;

namespace RalmeLia.Data.PostgreSql;

/// <summary>
/// Maps bytea to byte[].
/// </summary>
public class PostgreSqlByteArrayTypeMapping(string dbTypeName, DbType? dbType = System.Data.DbType.Binary) : ByteArrayTypeMapping(dbTypeName, dbType)
{
  /// <summary>
  /// Clone keeps the DbType and ignores size.
  /// </summary>
  public override TypeMapping Clone(string dbTypeName, int? size)
      => new PostgreSqlByteArrayTypeMapping(dbTypeName, DbType);

  /// <summary>
  /// Hex form: { 1, 255 } gives '\x01FF'::bytea.
  /// </summary>
  protected override string GenerateNonNullSqlLiteral(object value)
      => "'\\x" + Convert.ToHexString((byte[])value) + "'::bytea";
}
