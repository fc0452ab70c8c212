using Npgsql;
using NpgsqlTypes;
using System;
using System.Data;
using System.Data.Common;

namespace RalmeLia.Data.PostgreSql;

/// <summary>
/// Maps an array column ("integer[]") to an array of the element mapping's CLR type.
/// </summary>
public class PostgreSqlArrayListTypeMapping(string dbTypeName, TypeMapping elementMapping) : TypeMapping(dbTypeName, elementMapping.ClrType.MakeArrayType())
{
  public TypeMapping ElementMapping { get; } = elementMapping;

  public override TypeMapping Clone(string dbTypeName, int? size)
      => new PostgreSqlArrayListTypeMapping(dbTypeName, ElementMapping);

  /// <summary>
  /// The element's NpgsqlDbType is combined with Array when the element has one; otherwise
  /// Npgsql infers the array type from the value.
  /// </summary>
  protected override void ConfigureParameter(DbParameter parameter, IAdoDbParameter adoDbParameter)
  {
    if (parameter is NpgsqlParameter npgsqlParameter && ElementMapping is PostgreSqlTypeMapping element)
    {
      npgsqlParameter.NpgsqlDbType = NpgsqlDbType.Array | element.NpgsqlDbType;
    }
  }

  /// <summary>
  /// ARRAY[1,2,3]::integer[], each element written by the element mapping.
  /// </summary>
  protected override string GenerateNonNullSqlLiteral(object value)
  {
    var items = new System.Collections.Generic.List<string>();
    foreach (var item in (System.Collections.IEnumerable)value)
    {
      items.Add(ElementMapping.GenerateSqlLiteral(item));
    }
    return "ARRAY[" + string.Join(",", items) + "]::" + DbTypeName;
  }
}
