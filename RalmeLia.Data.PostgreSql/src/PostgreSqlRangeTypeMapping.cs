using Npgsql;
using NpgsqlTypes;
using System;
using System.Data;
using System.Data.Common;

namespace RalmeLia.Data.PostgreSql;

/// <summary>
/// Maps a range type (int4range, numrange, tsrange, ...) to NpgsqlRange of its element type.
/// </summary>
public class PostgreSqlRangeTypeMapping(string storeType, Type clrType, TypeMapping subtypeMapping) : PostgreSqlTypeMapping(storeType, clrType, GetRangeDbType(storeType))
{
  public TypeMapping SubtypeMapping { get; } = subtypeMapping;

  public override TypeMapping Clone(string dbTypeName, int? size)
      => new PostgreSqlRangeTypeMapping(dbTypeName, ClrType, SubtypeMapping);

  private static NpgsqlDbType GetRangeDbType(string storeType) => storeType switch
  {
    "int4range" => NpgsqlDbType.IntegerRange,
    "int8range" => NpgsqlDbType.BigIntRange,
    "numrange" => NpgsqlDbType.NumericRange,
    "tsrange" => NpgsqlDbType.TimestampRange,
    "tstzrange" => NpgsqlDbType.TimestampTzRange,
    "daterange" => NpgsqlDbType.DateRange,
    _ => NpgsqlDbType.Unknown
  };

  /// <summary>
  /// The range's own text, quoted and cast: '[1,5)'::int4range.
  /// </summary>
  protected override string GenerateNonNullSqlLiteral(object value)
      => "'" + Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture) + "'::" + DbTypeName;
}
