using Npgsql;
using NpgsqlTypes;
using System;
using System.Data;
using System.Data.Common;

namespace RalmeLia.Data.PostgreSql;

/// <summary>
/// Maps time with time zone to DateTimeOffset.
/// </summary>
public class PostgreSqlTimeTzTypeMapping(string storeType) : PostgreSqlTypeMapping(storeType, typeof(DateTimeOffset), NpgsqlDbType.TimeTz)
{
  public override TypeMapping Clone(string dbTypeName, int? size)
      => new PostgreSqlTimeTzTypeMapping(dbTypeName);

  /// <summary>
  /// The date part is dropped. Only the clock time and the offset in hours are written, so 14:30 at
  /// +02:00 gives 14:30:00+2.
  /// </summary>
  protected override string GenerateNonNullSqlLiteral(object value)
      => FormattableString.Invariant($"TIMETZ '{(DateTimeOffset)value:HH:mm:ss.FFFFFFz}'");
}
