namespace RalmeLia.Data;

using System;

/// <summary>
/// Encapsulate data fields of database column schema.
/// </summary>
public class DbColumnInfo
{
  /// <summary>
  /// Convenience form for a simple column; every other field takes a neutral value (false, null,
  /// zero or an empty base column name).
  /// </summary>
  public DbColumnInfo(int columnOrdinal, string columnName, Type dataType, bool isPrimaryKey = false, bool isIdentity = false, bool isNullable = false)
    : this(columnOrdinal, columnName, dataType, isPrimaryKey, isIdentity, isNullable, false, null, null, false, null, 0, string.Empty, false, false, 0, 0, false)
  { }

  /// <summary>
  /// Takes every schema field in one call; callers pass arguments by position, so their order must
  /// stay in step with any caller.
  /// </summary>
  public DbColumnInfo(
    int columnOrdinal,
    string columnName,
    Type dataType,
    bool isPrimaryKey,
    bool isIdentity,
    bool isNullable,
    bool isExpression,
    string tableSchema,
    string table,
    bool isTimestamp,
    string typeName,
    int columnSize,
    string baseColumnName,
    bool isReadOnly,
    bool isAliased,
    int numericPrecision,
    int numericScale,
    bool isUnique)
  {
    this.ColumnOrdinal = columnOrdinal;
    this.ColumnName = columnName;
    this.DataType = dataType;
    this.IsPrimaryKey = isPrimaryKey;
    this.IsIdentity = isIdentity;
    this.IsNullable = isNullable;
    this.IsExpression = isExpression;
    this.TableSchema = tableSchema;
    this.Table = table;
    this.IsTimestamp = isTimestamp;
    this.TypeName = typeName;
    this.ColumnSize = columnSize;
    this.BaseColumnName = baseColumnName;
    this.IsReadOnly = isReadOnly;
    this.IsAliased = isAliased;
    this.NumericPrecision = numericPrecision;
    this.NumericScale = numericScale;
    this.IsUnique = isUnique;
  }

  /// <summary>
  /// Column ordinal.
  /// </summary>
  public int ColumnOrdinal { get; }

  /// <summary>
  /// Column name.
  /// </summary>
  public string ColumnName { get; }

  /// <summary>
  /// Data type .
  /// </summary>
  public Type DataType { get; }

  /// <summary>
  /// Indicates this is primary key.
  /// </summary>
  public bool IsPrimaryKey { get; internal set; }

  /// <summary>
  /// Indicates this is identity key.
  /// </summary>
  public bool IsIdentity { get; internal set; }

  /// <summary>
  /// Indicates this property can be null.
  /// </summary>
  public bool IsNullable { get; internal set; }

  /// <summary>
  /// Indicates retrieval of the column is expression from joined tables.
  /// </summary>
  public bool IsExpression { get; internal set; }

  /// <summary>
  /// Table name.
  /// </summary>
  public string Table { get; }

  /// <summary>
  /// Table schema name.
  /// </summary>
  public string TableSchema { get; internal set; }

  /// <summary>
  /// Indicates this is timestamp column.
  /// </summary>
  public bool IsTimestamp { get; }

  /// <summary>
  ///  Database type name.
  ///  </summary>
  public string TypeName { get; }

  /// <summary>
  /// Max length of the column size, if applicable.
  /// </summary>
  public int ColumnSize { get; }

  /// <summary>
  /// Base column name from source table.
  /// </summary>
  public string BaseColumnName { get; }

  /// <summary>
  /// Indicates this is read-only column.
  /// </summary>
  public bool IsReadOnly { get; }

  /// <summary>
  /// Indicates this is an aliased column.
  /// </summary>
  public bool IsAliased { get; internal set; }

  /// <summary>
  /// Precision of the column.
  /// </summary>
  public int NumericPrecision { get; }

  /// <summary>
  /// Scale of the column.
  /// </summary>
  public int NumericScale { get; }

  /// <summary>
  /// Indicates unique constraint.
  /// </summary>
  public bool IsUnique { get; internal set; }

  /// <summary>
  /// Set after construction, inside the assembly only; not shown to callers of the public surface.
  /// </summary>
  internal bool IsNotInWhere { get; set; }
}
