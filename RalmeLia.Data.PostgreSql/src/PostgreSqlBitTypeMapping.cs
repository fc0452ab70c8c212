using Npgsql;
using NpgsqlTypes;
using System;
using System.Data;
using System.Data.Common;

namespace RalmeLia.Data.PostgreSql;

/// <summary>
/// Maps the bit type to System.Collections.BitArray.
/// </summary>
public class PostgreSqlBitTypeMapping : PostgreSqlTypeMapping
{
  public PostgreSqlBitTypeMapping()
      : this("bit")
  {
  }

  private PostgreSqlBitTypeMapping(string storeType)
      : base(storeType, typeof(System.Collections.BitArray), NpgsqlDbType.Bit)
  {
  }

  public override TypeMapping Clone(string dbTypeName, int? size)
      => new PostgreSqlBitTypeMapping(dbTypeName);

  /// <summary>
  /// Bits in index order: {true, false} gives B'10'.
  /// </summary>
  protected override string GenerateNonNullSqlLiteral(object value)
  {
    var bits = (System.Collections.BitArray)value;
    var builder = new System.Text.StringBuilder("B'");
    for (int i = 0; i < bits.Count; i++)
    {
      builder.Append(bits[i] ? '1' : '0');
    }
    return builder.Append('\'').ToString();
  }
}
