using NpgsqlTypes;
using System;

namespace RalmeLia.Data.PostgreSql;

/// <summary>
/// A type whose literal is the value's text after the type name, e.g. BOX '(1,1),(0,0)'.
/// </summary>
public class PostgreSqlTypedLiteralTypeMapping(string storeType, Type clrType, NpgsqlDbType npgsqlDbType) : PostgreSqlTypeMapping(storeType, clrType, npgsqlDbType)
{
  public override TypeMapping Clone(string dbTypeName, int? size)
      => new PostgreSqlTypedLiteralTypeMapping(dbTypeName, ClrType, NpgsqlDbType);

  protected override string GenerateNonNullSqlLiteral(object value)
      => DbTypeName.ToUpperInvariant() + " '" + Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture).Replace("'", "''") + "'";
}
