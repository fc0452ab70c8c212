using Npgsql;
using NpgsqlTypes;
using System;
using System.Data;
using System.Data.Common;

namespace RalmeLia.Data.PostgreSql;

/// <summary>
/// Maps byte values; PostgreSQL has no one-byte integer, so they are sent as smallint.
/// </summary>
public class PostgreSqlByteTypeMapping(string dbTypeName, DbType? dbType = null) : ByteTypeMapping(dbTypeName, dbType)
{
  public override TypeMapping Clone(string dbTypeName, int? size)
      => new PostgreSqlByteTypeMapping(dbTypeName, DbType);

  protected override void ConfigureParameter(DbParameter parameter, IAdoDbParameter adoDbParameter)
  {
    base.ConfigureParameter(parameter, adoDbParameter);
    if (parameter is NpgsqlParameter npgsqlParameter)
    {
      npgsqlParameter.NpgsqlDbType = NpgsqlDbType.Smallint;
      if (parameter.Value is byte value)
      {
        parameter.Value = (short)value;
      }
    }
  }
}
