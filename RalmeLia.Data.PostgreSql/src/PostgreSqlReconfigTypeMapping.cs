using Npgsql;
using NpgsqlTypes;
using System;
using System.Data;
using System.Data.Common;

namespace RalmeLia.Data.PostgreSql;

/// <summary>
/// Maps the regconfig type to uint.
/// </summary>
public class PostgreSqlReconfigTypeMapping : PostgreSqlTypeMapping
{
  public PostgreSqlReconfigTypeMapping()
      : this("regconfig")
  {
  }

  private PostgreSqlReconfigTypeMapping(string storeType)
      : base(storeType, typeof(uint), NpgsqlDbType.Regconfig)
  {
  }

  /// <summary>
  /// A clone keeps uint and Regconfig. Only the name carries over, and the size is dropped.
  /// </summary>
  public override TypeMapping Clone(string dbTypeName, int? size)
      => new PostgreSqlReconfigTypeMapping(dbTypeName);
}
