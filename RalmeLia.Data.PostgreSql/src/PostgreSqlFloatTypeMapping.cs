using Npgsql;
using NpgsqlTypes;
using System;
using System.Data;
using System.Data.Common;

namespace RalmeLia.Data.PostgreSql;

/// <summary>
/// Maps a float column.
/// </summary>
public class PostgreSqlFloatTypeMapping(string dbTypeName, DbType? dbType = System.Data.DbType.Single) : FloatTypeMapping(dbTypeName, dbType)
{
  /// <summary>
  /// Clone keeps the DbType and ignores size.
  /// </summary>
  public override TypeMapping Clone(string dbTypeName, int? size)
      => new PostgreSqlFloatTypeMapping(dbTypeName, DbType);
}
