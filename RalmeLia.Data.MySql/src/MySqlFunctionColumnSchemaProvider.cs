/*
 * Fixes column metadata for a function's result set. It rebases schema-table ordinals to start at
 * zero, then reads each data type name from the live reader at the rebased position.
 */
using System.Data;

namespace RalmeLia.Data.MySql
{
    internal class MySqlFunctionColumnSchemaProvider : FunctionColumnSchemaProvider
    {
        public MySqlFunctionColumnSchemaProvider(DataContext dataContext)
            : base(dataContext)
        {
        }

        /// <inheritdoc />
        protected override string ColumnDataTypeName(DataRow row, IDataReader reader)
        {
            int ordinal = ColumnOrdinal(row, reader);
            // A null reader, or an ordinal outside 0..FieldCount-1, gives null instead of
            // throwing.
            if(reader is not null && ordinal > -1 && ordinal < reader.FieldCount)
            {
                return reader.GetDataTypeName(ordinal);
            }

            return null;
        }

        /// <inheritdoc />
        protected override int ColumnOrdinal(DataRow row, IDataReader reader)
        {
            // Rows[0] needs a non-empty schema table, and the first row's ordinal sets the shift
            // for every row. If it reports 1, rows reporting 1, 2, 3 map to 0, 1, 2; if it reports
            // 0, ordinals pass through unchanged.
            var column = row.Table.Rows[0];
            int beginOrdinal = base.ColumnOrdinal(column, reader);

            var ordinal = base.ColumnOrdinal(row, reader);
            if(beginOrdinal > 0)
            {
                return ordinal - 1;
            }

            return ordinal;
        }
    }
}
