using Npgsql;
using NpgsqlTypes;
using System;
using System.Data;
using System.Data.Common;

namespace RalmeLia.Data.PostgreSql;

/// <summary>
/// Maps the tsquery type to NpgsqlTsQuery.
/// </summary>
public class PostgreSqlTsQueryTypeMapping : PostgreSqlTypeMapping
{
  public PostgreSqlTsQueryTypeMapping()
      : this("tsquery")
  {
  }

  private PostgreSqlTsQueryTypeMapping(string storeType)
      : base(storeType, typeof(NpgsqlTsQuery), NpgsqlDbType.TsQuery)
  {
  }

  public override TypeMapping Clone(string dbTypeName, int? size)
      => new PostgreSqlTsQueryTypeMapping(dbTypeName);

  /// <summary>
  /// The value's text as a typed literal, e.g. TSQUERY '...'.
  /// </summary>
  protected override string GenerateNonNullSqlLiteral(object value)
      => "TSQUERY '" + Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture).Replace("'", "''") + "'";
}
