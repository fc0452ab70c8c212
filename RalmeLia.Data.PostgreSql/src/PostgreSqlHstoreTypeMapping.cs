using Npgsql;
using NpgsqlTypes;
using System;
using System.Data;
using System.Data.Common;

namespace RalmeLia.Data.PostgreSql;

/// <summary>
/// Maps hstore to a string dictionary.
/// </summary>
public class PostgreSqlHstoreTypeMapping(string dbTypeName, Type clrType, DbType? dbType = null, bool unicode = false, int? size = null) : TypeMapping(dbTypeName, clrType, dbType, unicode, size)
{
  /// <summary>
  /// A clone keeps the CLR type, DbType and unicode flag. Only the name and size come from the
  /// caller.
  /// </summary>
  public override TypeMapping Clone(string dbTypeName, int? size)
      => new PostgreSqlHstoreTypeMapping(dbTypeName, ClrType, DbType, IsUnicode, size);

  protected override void ConfigureParameter(DbParameter parameter, IAdoDbParameter adoDbParameter)
  {
    base.ConfigureParameter(parameter, adoDbParameter);
    if (parameter is NpgsqlParameter npgsqlParameter)
    {
      // This runs after the base call, so hstore is the type left on an Npgsql parameter. Other
      // providers' parameters keep only the base settings.
      npgsqlParameter.NpgsqlDbType = NpgsqlDbType.Hstore;
    }
  }

  /// <summary>
  /// HSTORE '"a"=>"1", "b"=>NULL'.
  /// </summary>
  protected override string GenerateNonNullSqlLiteral(object value)
  {
    var builder = new System.Text.StringBuilder("HSTORE '");
    var first = true;
    foreach (var pair in (System.Collections.Generic.IDictionary<string, string>)value)
    {
      // The separator goes before every pair except the first, so an empty dictionary gives HSTORE
      // ''.
      if (!first)
      {
        builder.Append(", ");
      }
      first = false;
      // Keys and values get the same escaping: a key a"b'c is written as "a\"b''c".
      builder.Append('"').Append(pair.Key.Replace("\"", "\\\"").Replace("'", "''")).Append("\"=>");
      // A null value is written as bare NULL, without quotes.
      builder.Append(pair.Value == null ? "NULL" : "\"" + pair.Value.Replace("\"", "\\\"").Replace("'", "''") + "\"");
    }
    return builder.Append('\'').ToString();
  }
}
