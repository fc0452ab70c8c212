using Npgsql;
using NpgsqlTypes;
using System;
using System.Data;
using System.Data.Common;

namespace RalmeLia.Data.PostgreSql;

/// <summary>
/// Maps the inet type to System.Net.IPAddress.
/// </summary>
public class PostgreSqlInetTypeMapping : PostgreSqlTypeMapping
{
  public PostgreSqlInetTypeMapping()
      : this("inet")
  {
  }

  private PostgreSqlInetTypeMapping(string storeType)
      : base(storeType, typeof(System.Net.IPAddress), NpgsqlDbType.Inet)
  {
  }

  public override TypeMapping Clone(string dbTypeName, int? size)
      => new PostgreSqlInetTypeMapping(dbTypeName);

  /// <summary>
  /// The value's text as a typed literal, e.g. INET '...'.
  /// </summary>
  protected override string GenerateNonNullSqlLiteral(object value)
      => "INET '" + Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture).Replace("'", "''") + "'";
}
