using Npgsql;
using NpgsqlTypes;
using System;
using System.Data;
using System.Data.Common;

namespace RalmeLia.Data.PostgreSql;

/// <summary>
/// Maps the character type to char.
/// </summary>
public class PostgreSqlCharTypeMapping(string storeType, NpgsqlDbType npgsqlDbType) : PostgreSqlTypeMapping(storeType, typeof(char), npgsqlDbType)
{
  public override TypeMapping Clone(string dbTypeName, int? size)
      => new PostgreSqlCharTypeMapping(dbTypeName, NpgsqlDbType);

  /// <summary>
  /// Single quotes are doubled, so the char ' gives ''''.
  /// </summary>
  protected override string GenerateNonNullSqlLiteral(object value)
      => "'" + Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture).Replace("'", "''") + "'";
}
