/*
 * Reads DB2 column metadata from a schema-table row and the open reader. The expression and hidden
 * flags are fixed at false, identity and read-only come from the row's IsAutoIncrement and
 * IsReadOnly cells, and the type name is taken from the reader.
 */
using System.Data;

namespace RalmeLia.Data.DB2
{
    internal class DB2ColumnSchemaProvider : SqlColumnSchemaProvider
    {
        public DB2ColumnSchemaProvider(DataContext context) : base(context)
        {
        }

        protected override bool IsExpression(System.Data.DataRow row, System.Data.IDataReader reader)
        {
            return false;
        }

        protected override bool IsHidden(System.Data.DataRow row, System.Data.IDataReader reader)
        {
            return false;
        }

        protected override bool IsIdentity(DataRow row, IDataReader reader)
        {
            var col = row.Table.Columns["IsAutoIncrement"];
            var obj = row.ItemArray[col.Ordinal];
            return GetSchemaItemValue<bool>(obj);
        }
        protected override string ColumnDataTypeName(DataRow row, IDataReader reader)
        {
            // The reader's type name is used only when the ordinal lies in 0..FieldCount-1. For
            // example, with FieldCount 3 an ordinal of 3 or -1 gives null, as does a null reader.
            var columnOrdinal = ColumnOrdinal(row, reader);
            if (reader != null && columnOrdinal > -1 && columnOrdinal < reader.FieldCount)
                return reader.GetDataTypeName(columnOrdinal);
            return null;
        }

        protected override bool IsReadOnly(DataRow row, IDataReader reader)
        {
            var col = row.Table.Columns["IsReadOnly"];
            var obj = row.ItemArray[col.Ordinal];
            return GetSchemaItemValue<bool>(obj);
        }
    }
}
