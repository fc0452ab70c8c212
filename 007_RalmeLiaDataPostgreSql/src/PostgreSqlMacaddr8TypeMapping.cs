using Npgsql;
using NpgsqlTypes;
using System;
using System.Data;
using System.Data.Common;

namespace RalmeLia.Data.PostgreSql;

/// <summary>
/// Maps the macaddr8 type to System.Net.NetworkInformation.PhysicalAddress.
/// </summary>
public class PostgreSqlMacaddr8TypeMapping : PostgreSqlTypeMapping
{
  public PostgreSqlMacaddr8TypeMapping()
      : this("macaddr8")
  {
  }

  private PostgreSqlMacaddr8TypeMapping(string storeType)
      : base(storeType, typeof(System.Net.NetworkInformation.PhysicalAddress), NpgsqlDbType.MacAddr8)
  {
  }

  public override TypeMapping Clone(string dbTypeName, int? size)
      => new PostgreSqlMacaddr8TypeMapping(dbTypeName);

  /// <summary>
  /// The value's text as a typed literal, e.g. MACADDR8 '...'.
  /// </summary>
  protected override string GenerateNonNullSqlLiteral(object value)
      => "MACADDR8 '" + Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture).Replace("'", "''") + "'";
}
