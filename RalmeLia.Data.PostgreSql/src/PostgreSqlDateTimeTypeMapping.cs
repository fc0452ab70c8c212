using Npgsql;
using NpgsqlTypes;
using System;
using System.Data;
using System.Data.Common;

namespace RalmeLia.Data.PostgreSql;

/// <summary>
/// Maps date, timestamp and timestamp with time zone to DateTime.
/// </summary>
public class PostgreSqlDateTimeTypeMapping(string storeType, NpgsqlDbType npgsqlDbType) : PostgreSqlTypeMapping(storeType, typeof(DateTime), npgsqlDbType)
{
  public override TypeMapping Clone(string dbTypeName, int? size)
      => new PostgreSqlDateTimeTypeMapping(dbTypeName, NpgsqlDbType);

  /// <summary>
  /// Npgsql takes only UTC values for timestamp with time zone and only non-UTC values for
  /// timestamp, so the value's kind is set to fit the column.
  /// </summary>
  protected override void ConfigureParameter(DbParameter parameter, IAdoDbParameter adoDbParameter)
  {
    base.ConfigureParameter(parameter, adoDbParameter);
    if (parameter.Value is DateTime value)
    {
      if (NpgsqlDbType == NpgsqlDbType.TimestampTz && value.Kind != DateTimeKind.Utc)
      {
        parameter.Value = value.ToUniversalTime();
      }
      else if (NpgsqlDbType != NpgsqlDbType.TimestampTz && value.Kind == DateTimeKind.Utc)
      {
        parameter.Value = DateTime.SpecifyKind(value, DateTimeKind.Unspecified);
      }
    }
  }

  /// <summary>
  /// DATE '2024-01-31', TIMESTAMP '2024-01-31 13:05:00.5' or TIMESTAMPTZ '2024-01-31 13:05:00+00:00'.
  /// </summary>
  protected override string GenerateNonNullSqlLiteral(object value)
  {
    var dateTime = (DateTime)value;
    return NpgsqlDbType switch
    {
      NpgsqlDbType.Date => FormattableString.Invariant($"DATE '{dateTime:yyyy-MM-dd}'"),
      NpgsqlDbType.TimestampTz => FormattableString.Invariant($"TIMESTAMPTZ '{dateTime.ToUniversalTime():yyyy-MM-dd HH:mm:ss.FFFFFF}+00:00'"),
      _ => FormattableString.Invariant($"TIMESTAMP '{dateTime:yyyy-MM-dd HH:mm:ss.FFFFFF}'")
    };
  }
}
