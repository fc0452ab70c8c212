using Npgsql;
using NpgsqlTypes;
using System;
using System.Data;
using System.Data.Common;

namespace RalmeLia.Data.PostgreSql;

/// <summary>
/// Maps the circle type to NpgsqlCircle.
/// </summary>
public class PostgreSqlCircleTypeMapping : PostgreSqlTypeMapping
{
  public PostgreSqlCircleTypeMapping()
      : this("circle")
  {
  }

  private PostgreSqlCircleTypeMapping(string storeType)
      : base(storeType, typeof(NpgsqlCircle), NpgsqlDbType.Circle)
  {
  }

  public override TypeMapping Clone(string dbTypeName, int? size)
      => new PostgreSqlCircleTypeMapping(dbTypeName);

  /// <summary>
  /// The value's text as a typed literal, e.g. CIRCLE '...'.
  /// </summary>
  protected override string GenerateNonNullSqlLiteral(object value)
      => "CIRCLE '" + Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture).Replace("'", "''") + "'";
}
