using Npgsql;
using NpgsqlTypes;
using System;
using System.Data;
using System.Data.Common;

namespace RalmeLia.Data.PostgreSql;

/// <summary>
/// Maps the macaddr type to System.Net.NetworkInformation.PhysicalAddress.
/// </summary>
public class PostgreSqlMacaddrTypeMapping : PostgreSqlTypeMapping
{
  public PostgreSqlMacaddrTypeMapping()
      : this("macaddr")
  {
  }

  private PostgreSqlMacaddrTypeMapping(string storeType)
      : base(storeType, typeof(System.Net.NetworkInformation.PhysicalAddress), NpgsqlDbType.MacAddr)
  {
  }

  public override TypeMapping Clone(string dbTypeName, int? size)
      => new PostgreSqlMacaddrTypeMapping(dbTypeName);

  /// <summary>
  /// The value's text as a typed literal, e.g. MACADDR '...'.
  /// </summary>
  protected override string GenerateNonNullSqlLiteral(object value)
      => "MACADDR '" + Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture).Replace("'", "''") + "'";
}
