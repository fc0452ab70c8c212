/*
 * Declares an INSERT builder: set the target table, optionally with a schema, then add columns one
 * at a time, each bound to a parameter or a literal value.
 */
namespace RalmeLia.Data;

public interface ISqlInsertBuilder
    : ISqlBuilder
{
    ISqlInsertBuilder Insert(string table);

    ISqlInsertBuilder Insert(string table, string schema);

    ISqlInsertBuilder Column(string columnName, ISqlParameter parameter);

    ISqlInsertBuilder ColumnValue(string columnName, object value);
}
