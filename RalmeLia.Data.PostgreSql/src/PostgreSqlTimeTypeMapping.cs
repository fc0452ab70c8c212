using Npgsql;
using NpgsqlTypes;
using System;
using System.Data;
using System.Data.Common;

namespace RalmeLia.Data.PostgreSql;

/// <summary>
/// Maps time without time zone to TimeSpan.
/// </summary>
public class PostgreSqlTimeTypeMapping(string storeType) : PostgreSqlTypeMapping(storeType, typeof(TimeSpan), NpgsqlDbType.Time)
{
  public override TypeMapping Clone(string dbTypeName, int? size)
      => new PostgreSqlTimeTypeMapping(dbTypeName);

  /// <summary>
  /// hh is only the hour part, so days are lost: 1.02:03:04 is written with hour 02.
  /// </summary>
  protected override string GenerateNonNullSqlLiteral(object value)
      => FormattableString.Invariant($"TIME '{(TimeSpan)value:hh\\:mm\\:ss\\.FFFFFF}'");
}
