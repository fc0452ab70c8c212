using Npgsql;
using NpgsqlTypes;
using System;
using System.Data;
using System.Data.Common;

namespace RalmeLia.Data.PostgreSql;

/// <summary>
/// Maps a int column.
/// </summary>
public class PostgreSqlIntTypeMapping(string dbTypeName, DbType? dbType = null) : IntTypeMapping(dbTypeName, dbType)
{
  /// <summary>
  /// The size is dropped. The clone keeps only the name and DbType.
  /// </summary>
  public override TypeMapping Clone(string dbTypeName, int? size)
      => new PostgreSqlIntTypeMapping(dbTypeName, DbType);
}
