using Npgsql;
using NpgsqlTypes;
using System;
using System.Data;
using System.Data.Common;

namespace RalmeLia.Data.PostgreSql;

/// <summary>
/// Maps the point type to NpgsqlPoint.
/// </summary>
public class PostgreSqlPointTypeMapping : PostgreSqlTypeMapping
{
  public PostgreSqlPointTypeMapping()
      : this("point")
  {
  }

  private PostgreSqlPointTypeMapping(string storeType)
      : base(storeType, typeof(NpgsqlPoint), NpgsqlDbType.Point)
  {
  }

  public override TypeMapping Clone(string dbTypeName, int? size)
      => new PostgreSqlPointTypeMapping(dbTypeName);

  /// <summary>
  /// The value's text as a typed literal, e.g. POINT '...'.
  /// </summary>
  protected override string GenerateNonNullSqlLiteral(object value)
      => "POINT '" + Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture).Replace("'", "''") + "'";
}
