using Npgsql;
using NpgsqlTypes;
using System;
using System.Data;
using System.Data.Common;

namespace RalmeLia.Data.PostgreSql;

/// <summary>
/// Maps the box type to NpgsqlBox.
/// </summary>
public class PostgreSqlBoxTypeMapping : PostgreSqlTypeMapping
{
  public PostgreSqlBoxTypeMapping()
      : this("box")
  {
  }

  private PostgreSqlBoxTypeMapping(string storeType)
      : base(storeType, typeof(NpgsqlBox), NpgsqlDbType.Box)
  {
  }

  public override TypeMapping Clone(string dbTypeName, int? size)
      => new PostgreSqlBoxTypeMapping(dbTypeName);

  /// <summary>
  /// The value's text as a typed literal, e.g. BOX '...'.
  /// </summary>
  protected override string GenerateNonNullSqlLiteral(object value)
      => "BOX '" + Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture).Replace("'", "''") + "'";
}
