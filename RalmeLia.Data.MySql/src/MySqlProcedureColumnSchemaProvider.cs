/*
 * Fixes column metadata for a stored procedure's result set. It rebases schema-table ordinals to
 * start at zero, then reads each data type name from the live reader at that position.
 */
using System.Data;

namespace RalmeLia.Data.MySql
{
    internal class MySqlProcedureColumnSchemaProvider : ProcedureColumnSchemaProvider
    {
        public MySqlProcedureColumnSchemaProvider(DataContext dataContext)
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
            // for all rows. If it reports 1, ordinals 1, 2, 3 become 0, 1, 2; if it reports 0,
            // nothing changes.
            var column = row.Table.Rows[0];
            int beginOrdinal = base.ColumnOrdinal(column, reader);

            var ordinal = base.ColumnOrdinal(row, reader);
            if (beginOrdinal > 0)
            {
                return ordinal - 1;
            }

            return ordinal;
        }
    }
}
