using Npgsql;
using NpgsqlTypes;
using System;
using System.Data;
using System.Data.Common;

namespace RalmeLia.Data.PostgreSql;

/// <summary>
/// Maps a short column.
/// </summary>
public class PostgreSqlShortTypeMapping(string dbTypeName, DbType? dbType = null) : ShortTypeMapping(dbTypeName, dbType)
{
  /// <summary>
  /// The size is dropped. The clone keeps only the name and DbType.
  /// </summary>
  public override TypeMapping Clone(string dbTypeName, int? size)
      => new PostgreSqlShortTypeMapping(dbTypeName, DbType);
}
