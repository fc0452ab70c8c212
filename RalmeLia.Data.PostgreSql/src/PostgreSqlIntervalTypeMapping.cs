using Npgsql;
using NpgsqlTypes;
using System;
using System.Data;
using System.Data.Common;

namespace RalmeLia.Data.PostgreSql;

/// <summary>
/// Maps the interval type to TimeSpan.
/// </summary>
public class PostgreSqlIntervalTypeMapping : PostgreSqlTypeMapping
{
  public PostgreSqlIntervalTypeMapping()
      : this("interval")
  {
  }

  private PostgreSqlIntervalTypeMapping(string storeType)
      : base(storeType, typeof(TimeSpan), NpgsqlDbType.Interval)
  {
  }

  public override TypeMapping Clone(string dbTypeName, int? size)
      => new PostgreSqlIntervalTypeMapping(dbTypeName);

  /// <summary>
  /// Days, then the time of day: 1.02:03:04 gives INTERVAL '1 02:03:04'.
  /// </summary>
  protected override string GenerateNonNullSqlLiteral(object value)
  {
    var ts = (TimeSpan)value;
    return FormattableString.Invariant($"INTERVAL '{ts.Days} {ts.Hours}:{ts.Minutes}:{ts.Seconds}.{ts.Ticks % TimeSpan.TicksPerSecond:0000000}'");
  }
}
