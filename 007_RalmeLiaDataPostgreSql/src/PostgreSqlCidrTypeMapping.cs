using Npgsql;
using NpgsqlTypes;
using System;
using System.Data;
using System.Data.Common;

namespace RalmeLia.Data.PostgreSql;

/// <summary>
/// Maps the cidr type to NpgsqlCidr.
/// </summary>
public class PostgreSqlCidrTypeMapping : PostgreSqlTypeMapping
{
  public PostgreSqlCidrTypeMapping()
      : this("cidr")
  {
  }

  private PostgreSqlCidrTypeMapping(string storeType)
      : base(storeType, typeof(NpgsqlCidr), NpgsqlDbType.Cidr)
  {
  }

  public override TypeMapping Clone(string dbTypeName, int? size)
      => new PostgreSqlCidrTypeMapping(dbTypeName);

  /// <summary>
  /// The value's text as a typed literal, e.g. CIDR '...'.
  /// </summary>
  protected override string GenerateNonNullSqlLiteral(object value)
      => "CIDR '" + Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture).Replace("'", "''") + "'";
}
