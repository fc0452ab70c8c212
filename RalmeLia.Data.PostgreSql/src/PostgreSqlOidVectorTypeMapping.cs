using Npgsql;
using NpgsqlTypes;
using System;
using System.Data;
using System.Data.Common;

namespace RalmeLia.Data.PostgreSql;

/// <summary>
/// Maps the oidvector type to uint[].
/// </summary>
public class PostgreSqlOidVectorTypeMapping : PostgreSqlTypeMapping
{
  public PostgreSqlOidVectorTypeMapping()
      : this("oidvector")
  {
  }

  /// <summary>
  /// A clone keeps uint[] and Oidvector. Only the name carries over, and the size is dropped.
  /// </summary>
  private PostgreSqlOidVectorTypeMapping(string storeType)
      : base(storeType, typeof(uint[]), NpgsqlDbType.Oidvector)
  {
  }

  public override TypeMapping Clone(string dbTypeName, int? size)
      => new PostgreSqlOidVectorTypeMapping(dbTypeName);
}
