using Npgsql;
using NpgsqlTypes;
using System;
using System.Data;
using System.Data.Common;

namespace RalmeLia.Data.PostgreSql;

/// <summary>
/// Maps the int2vector type to short[].
/// </summary>
public class PostgreSqlInt2VectorTypeMapping : PostgreSqlTypeMapping
{
  public PostgreSqlInt2VectorTypeMapping()
      : this("int2vector")
  {
  }

  private PostgreSqlInt2VectorTypeMapping(string storeType)
      : base(storeType, typeof(short[]), NpgsqlDbType.Int2Vector)
  {
  }

  /// <summary>
  /// A clone keeps short[] and Int2Vector. Only the name carries over, and the size is dropped.
  /// </summary>
  public override TypeMapping Clone(string dbTypeName, int? size)
      => new PostgreSqlInt2VectorTypeMapping(dbTypeName);
}
