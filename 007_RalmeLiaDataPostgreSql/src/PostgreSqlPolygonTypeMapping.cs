using Npgsql;
using NpgsqlTypes;
using System;
using System.Data;
using System.Data.Common;

namespace RalmeLia.Data.PostgreSql;

/// <summary>
/// Maps the polygon type to NpgsqlPolygon.
/// </summary>
public class PostgreSqlPolygonTypeMapping : PostgreSqlTypeMapping
{
  public PostgreSqlPolygonTypeMapping()
      : this("polygon")
  {
  }

  private PostgreSqlPolygonTypeMapping(string storeType)
      : base(storeType, typeof(NpgsqlPolygon), NpgsqlDbType.Polygon)
  {
  }

  public override TypeMapping Clone(string dbTypeName, int? size)
      => new PostgreSqlPolygonTypeMapping(dbTypeName);

  /// <summary>
  /// The value's text as a typed literal, e.g. POLYGON '...'.
  /// </summary>
  protected override string GenerateNonNullSqlLiteral(object value)
      => "POLYGON '" + Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture).Replace("'", "''") + "'";
}
