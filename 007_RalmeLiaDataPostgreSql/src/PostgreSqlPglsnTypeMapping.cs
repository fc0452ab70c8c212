using Npgsql;
using NpgsqlTypes;
using System;
using System.Data;
using System.Data.Common;

namespace RalmeLia.Data.PostgreSql;

/// <summary>
/// Maps the pg_lsn type to NpgsqlLogSequenceNumber.
/// </summary>
public class PostgreSqlPglsnTypeMapping : PostgreSqlTypeMapping
{
  public PostgreSqlPglsnTypeMapping()
      : this("pg_lsn")
  {
  }

  private PostgreSqlPglsnTypeMapping(string storeType)
      : base(storeType, typeof(NpgsqlLogSequenceNumber), NpgsqlDbType.PgLsn)
  {
  }

  public override TypeMapping Clone(string dbTypeName, int? size)
      => new PostgreSqlPglsnTypeMapping(dbTypeName);

  /// <summary>
  /// The value's text as a typed literal, e.g. PG_LSN '...'.
  /// </summary>
  protected override string GenerateNonNullSqlLiteral(object value)
      => "PG_LSN '" + Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture).Replace("'", "''") + "'";
}
