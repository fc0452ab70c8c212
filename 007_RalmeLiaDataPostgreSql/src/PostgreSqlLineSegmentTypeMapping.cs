using Npgsql;
using NpgsqlTypes;
using System;
using System.Data;
using System.Data.Common;

namespace RalmeLia.Data.PostgreSql;

/// <summary>
/// Maps the lseg type to NpgsqlLSeg.
/// </summary>
public class PostgreSqlLineSegmentTypeMapping : PostgreSqlTypeMapping
{
  public PostgreSqlLineSegmentTypeMapping()
      : this("lseg")
  {
  }

  private PostgreSqlLineSegmentTypeMapping(string storeType)
      : base(storeType, typeof(NpgsqlLSeg), NpgsqlDbType.LSeg)
  {
  }

  public override TypeMapping Clone(string dbTypeName, int? size)
      => new PostgreSqlLineSegmentTypeMapping(dbTypeName);

  /// <summary>
  /// The value's text as a typed literal, e.g. LSEG '...'.
  /// </summary>
  protected override string GenerateNonNullSqlLiteral(object value)
      => "LSEG '" + Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture).Replace("'", "''") + "'";
}
