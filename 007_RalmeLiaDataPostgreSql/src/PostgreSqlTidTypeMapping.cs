using Npgsql;
using NpgsqlTypes;
using System;
using System.Data;
using System.Data.Common;

namespace RalmeLia.Data.PostgreSql;

/// <summary>
/// Maps the tid type to NpgsqlTid.
/// </summary>
public class PostgreSqlTidTypeMapping : PostgreSqlTypeMapping
{
  public PostgreSqlTidTypeMapping()
      : this("tid")
  {
  }

  private PostgreSqlTidTypeMapping(string storeType)
      : base(storeType, typeof(NpgsqlTid), NpgsqlDbType.Tid)
  {
  }

  public override TypeMapping Clone(string dbTypeName, int? size)
      => new PostgreSqlTidTypeMapping(dbTypeName);

  /// <summary>
  /// The value's text as a typed literal, e.g. TID '...'.
  /// </summary>
  protected override string GenerateNonNullSqlLiteral(object value)
      => "TID '" + Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture).Replace("'", "''") + "'";
}
