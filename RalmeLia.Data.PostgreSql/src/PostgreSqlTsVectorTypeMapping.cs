using Npgsql;
using NpgsqlTypes;
using System;
using System.Data;
using System.Data.Common;

namespace RalmeLia.Data.PostgreSql;

/// <summary>
/// Maps tsvector to NpgsqlTsVector.
/// </summary>
public class PostgreSqlTsVectorTypeMapping(string storeType) : PostgreSqlTypeMapping(storeType, typeof(NpgsqlTsVector), NpgsqlDbType.TsVector)
{
  public override TypeMapping Clone(string dbTypeName, int? size)
      => new PostgreSqlTsVectorTypeMapping(dbTypeName);

  /// <summary>
  /// The value's ToString is used as the vector text. Single quotes are doubled so the text stays
  /// inside one literal.
  /// </summary>
  protected override string GenerateNonNullSqlLiteral(object value)
      => "TSVECTOR '" + value.ToString().Replace("'", "''") + "'";
}
