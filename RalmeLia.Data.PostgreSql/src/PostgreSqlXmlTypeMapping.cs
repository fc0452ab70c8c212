using RalmeLia.Commons;
using System;
using System.Data;

namespace RalmeLia.Data.PostgreSql;

/// <summary>
/// Type mapping for xml data type. Uses natural xml literal of the form xml 'value'.
/// </summary>
/// <remarks>
/// Initializes a new instance of the <see cref="T:RalmeLia.Data.PostgreSql.PostgreSqlXmlTypeMapping" /> class.
/// </remarks>
/// <param name="dbTypeName">Name of the database type.</param>
/// <param name="clrType">Type of the CLR.</param>
/// <param name="dbType">Type of the database.</param>
/// <param name="unicode">if set to <c>true</c> [unicode].</param>
/// <param name="size">The size.</param>
public class PostgreSqlXmlTypeMapping : TypeMapping
{

  public PostgreSqlXmlTypeMapping(string dbTypeName, Type clrType, DbType? dbType = null, bool unicode = false, int? size = null)
      : base(dbTypeName, clrType, dbType, unicode, size)
  {
  }

  /// <summary>
  /// Single quotes are doubled so that the value stays inside the literal. Example: a'b becomes XML
  /// 'a''b'. A null value throws from the check.
  /// </summary>
  protected override string GenerateNonNullSqlLiteral(object value)
  {
    return "XML '" + EscapeSqlLiteral((string)value) + "'";
  }

  private string EscapeSqlLiteral(string literal)
  {
    return Check.NotNull(literal, "literal").Replace("'", "''");
  }

  public override TypeMapping Clone(string dbTypeName, int? size)
  {
    // Only the size is carried over to the clone. The dbType and unicode settings fall back to
    // their defaults.
    return new PostgreSqlXmlTypeMapping(dbTypeName, ClrType, size: size);
  }
}
