using Npgsql;
using NpgsqlTypes;
using System;
using System.Data;
using System.Data.Common;

namespace RalmeLia.Data.PostgreSql;

/// <summary>
/// Maps a text type to string; the NpgsqlDbType says which one it is sent as.
/// </summary>
public class PostgreSqlStringTypeMapping(string storeType, NpgsqlDbType npgsqlDbType) : PostgreSqlTypeMapping(storeType, typeof(string), npgsqlDbType)
{
  public override TypeMapping Clone(string dbTypeName, int? size)
      => new PostgreSqlStringTypeMapping(dbTypeName, NpgsqlDbType);

  /// <summary>
  /// Quotes the text and doubles single quotes: a'b gives 'a''b'.
  /// </summary>
  protected override string GenerateNonNullSqlLiteral(object value)
      => "'" + Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture).Replace("'", "''") + "'";
}
