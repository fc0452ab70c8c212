using Npgsql;
using NpgsqlTypes;
using System;
using System.Data;
using System.Data.Common;

namespace RalmeLia.Data.PostgreSql;

/// <summary>
/// Values of unknown type: Npgsql infers the type from the value, so no type is set on the
/// parameter.
/// </summary>
public class PostgreSqlObjectTypeMapping(string dbTypeName, Type clrType, DbType? dbType = null) : TypeMapping(dbTypeName, clrType, dbType)
{
  public override TypeMapping Clone(string dbTypeName, int? size)
      => new PostgreSqlObjectTypeMapping(dbTypeName, ClrType, DbType);

  protected override void ConfigureParameter(DbParameter parameter, IAdoDbParameter adoDbParameter)
  {
  }
}
