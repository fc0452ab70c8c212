using Npgsql;
using NpgsqlTypes;
using System;
using System.Data;
using System.Data.Common;

namespace RalmeLia.Data.PostgreSql;

/// <summary>
/// Maps json and jsonb to string, JsonDocument or JsonElement.
/// </summary>
public class PostgreSqlJsonTypeMapping(string storeType, NpgsqlDbType npgsqlDbType, Type clrType) : PostgreSqlTypeMapping(storeType, clrType, npgsqlDbType)
{
  public override TypeMapping Clone(string dbTypeName, int? size)
      => new PostgreSqlJsonTypeMapping(dbTypeName, NpgsqlDbType, ClrType);

  /// <summary>
  /// The JSON text quoted and cast to the type: '{"a":1}'::jsonb.
  /// </summary>
  protected override string GenerateNonNullSqlLiteral(object value)
  {
    var json = value switch
    {
      System.Text.Json.JsonDocument document => document.RootElement.GetRawText(),
      System.Text.Json.JsonElement element => element.GetRawText(),
      _ => Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture)
    };
    return "'" + json.Replace("'", "''") + "'::" + DbTypeName;
  }
}
