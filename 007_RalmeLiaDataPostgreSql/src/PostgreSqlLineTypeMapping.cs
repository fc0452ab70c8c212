using Npgsql;
using NpgsqlTypes;
using System;
using System.Data;
using System.Data.Common;

namespace RalmeLia.Data.PostgreSql;

/// <summary>
/// Maps the line type to NpgsqlLine.
/// </summary>
public class PostgreSqlLineTypeMapping : PostgreSqlTypeMapping
{
  public PostgreSqlLineTypeMapping()
      : this("line")
  {
  }

  private PostgreSqlLineTypeMapping(string storeType)
      : base(storeType, typeof(NpgsqlLine), NpgsqlDbType.Line)
  {
  }

  public override TypeMapping Clone(string dbTypeName, int? size)
      => new PostgreSqlLineTypeMapping(dbTypeName);

  /// <summary>
  /// The value's text as a typed literal, e.g. LINE '...'.
  /// </summary>
  protected override string GenerateNonNullSqlLiteral(object value)
      => "LINE '" + Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture).Replace("'", "''") + "'";
}
