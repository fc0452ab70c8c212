/*
 * Carries a database column's table, name, length, nullability and database type name as plain
 * settable values.
 */
using System;

namespace PowerServer.Core;

public class DbColumnInfo
{
    public string TableName { get; set; }
    public string ColumnName { get; set; }
    public long Length { get; set; }
    public bool Nullable { get; set; }
    public string DbDataType { get; set; }
}
