/*
 * Fixes column metadata for ad-hoc MySQL query results. Identity and read-only flags are read from
 * the schema table's isautoincrement and isreadonly columns. Ordinals are rebased to zero, and
 * type names are read from the live reader at the rebased position.
 */
using System.Data;

namespace RalmeLia.Data.MySql
{
    internal class MySqlSqlColumnSchemaProvider : SqlColumnSchemaProvider
    {
        public MySqlSqlColumnSchemaProvider(DataContext context)
            : base(context)
        {
        }

        /// <inheritdoc />
        protected override bool IsIdentity(DataRow row, IDataReader reader)
        {
            bool isIdentity = base.IsIdentity(row, reader);
            if(!isIdentity)
            {
                // This fallback runs only when the base check says false. It needs an
                // isautoincrement column in the schema table; if that column is absent the indexer
                // yields null and reading Ordinal throws.
                var column = row.Table.Columns["isautoincrement"];
				object result = row.ItemArray[column.Ordinal];
                return GetSchemaItemValue<bool>(result);
            }
            return isIdentity;
        }
        /// <inheritdoc />
        protected override string ColumnDataTypeName(DataRow row, IDataReader reader)
        {
            int ordinal = ColumnOrdinal(row, reader);
            // A null reader, or an ordinal outside 0..FieldCount-1, gives null rather than an
            // exception.
            if(reader is not null && ordinal > -1 && ordinal < reader.FieldCount)
            {
                return reader.GetDataTypeName(ordinal);
            }

            return null;
        }

        /// <inheritdoc />
        protected override bool IsReadOnly(DataRow row, IDataReader reader)
        {
            // The base result is not consulted, so the isreadonly column alone decides the flag.
            var column = row.Table.Columns["isreadonly"];
            object result = row.ItemArray[column.Ordinal];
            return GetSchemaItemValue<bool>(result);
        }

        /// <inheritdoc />
        protected override int ColumnOrdinal(DataRow row, IDataReader reader)
        {
            // Needs at least one schema row. If the first row reports ordinal 1, every ordinal
            // drops by one (1, 2 become 0, 1); a first ordinal of 0 leaves them unchanged.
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
