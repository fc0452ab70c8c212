using Npgsql;
using NpgsqlTypes;
using System;
using System.Data;
using System.Data.Common;

namespace RalmeLia.Data.PostgreSql;

/// <summary>
/// Maps timestamp with time zone to DateTimeOffset.
/// </summary>
public class PostgreSqlDateTimeOffsetTypeMapping(string dbTypeName, DbType? dbType = System.Data.DbType.DateTimeOffset) : PostgreSqlTypeMapping(dbTypeName, typeof(DateTimeOffset), NpgsqlDbType.TimestampTz)
{
  public override TypeMapping Clone(string dbTypeName, int? size)
      => new PostgreSqlDateTimeOffsetTypeMapping(dbTypeName);

  /// <summary>
  /// Npgsql writes only offset-zero values to timestamp with time zone, so the value is sent in
  /// UTC.
  /// </summary>
  protected override void ConfigureParameter(DbParameter parameter, IAdoDbParameter adoDbParameter)
  {
    base.ConfigureParameter(parameter, adoDbParameter);
    if (parameter.Value is DateTimeOffset value)
    {
      parameter.Value = value.ToUniversalTime();
    }
  }

  protected override string GenerateNonNullSqlLiteral(object value)
      => FormattableString.Invariant($"TIMESTAMPTZ '{(DateTimeOffset)value:yyyy-MM-dd HH:mm:ss.FFFFFFzzz}'");
}
