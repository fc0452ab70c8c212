using Npgsql;
using NpgsqlTypes;
using System;
using System.Data;
using System.Data.Common;

namespace RalmeLia.Data.PostgreSql;

/// <summary>
/// Maps a double column.
/// </summary>
public class PostgreSqlDoubleTypeMapping(string dbTypeName, DbType? dbType = System.Data.DbType.Double) : DoubleTypeMapping(dbTypeName, dbType)
{
  /// <summary>
  /// Clone keeps the DbType and ignores size.
  /// </summary>
  public override TypeMapping Clone(string dbTypeName, int? size)
      => new PostgreSqlDoubleTypeMapping(dbTypeName, DbType);
}
