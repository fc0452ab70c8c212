using Npgsql;
using NpgsqlTypes;
using System;
using System.Data;
using System.Data.Common;

namespace RalmeLia.Data.PostgreSql;

/// <summary>
/// Maps the path type to NpgsqlPath.
/// </summary>
public class PostgreSqlPathTypeMapping : PostgreSqlTypeMapping
{
  public PostgreSqlPathTypeMapping()
      : this("path")
  {
  }

  private PostgreSqlPathTypeMapping(string storeType)
      : base(storeType, typeof(NpgsqlPath), NpgsqlDbType.Path)
  {
  }

  public override TypeMapping Clone(string dbTypeName, int? size)
      => new PostgreSqlPathTypeMapping(dbTypeName);

  /// <summary>
  /// The value's text as a typed literal, e.g. PATH '...'.
  /// </summary>
  protected override string GenerateNonNullSqlLiteral(object value)
      => "PATH '" + Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture).Replace("'", "''") + "'";
}
