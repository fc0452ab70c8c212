/*
 * Reads Informix column metadata from a schema-table row and its open data reader: identity and
 * read-only flags come from named schema columns, the type name comes from the reader, and
 * expression and hidden columns are never reported.
 */
using System.Data;

namespace RalmeLia.Data.Informix
{
    internal class InformixColumnSchemaProvider : SqlColumnSchemaProvider
    {
        public InformixColumnSchemaProvider(DataContext context) : base(context)
        {
        }

        protected override bool IsExpression(DataRow row, IDataReader reader)
        {
            return false;
        }

        protected override bool IsHidden(DataRow row, IDataReader reader)
        {
            return false;
        }

        protected override bool IsIdentity(DataRow row, IDataReader reader)
        {
            // Requires the schema table to have an IsAutoIncrement column; this row's value in it
            // is converted to bool by the base helper.
            DataColumn isIdentityColumn = row.Table.Columns["IsAutoIncrement"];
            object isIdentity = row.ItemArray[isIdentityColumn.Ordinal];
            return GetSchemaItemValue<bool>(isIdentity);
        }

        protected override string ColumnDataTypeName(DataRow row, IDataReader reader)
        {
            int ordinal = ColumnOrdinal(row, reader);

            // Returns null when there is no reader or the ordinal falls outside 0 to FieldCount-1,
            // e.g. ordinal 5 with FieldCount 5.
            if (reader != null && ordinal > -1 && ordinal < reader.FieldCount)
            {
                return reader.GetDataTypeName(ordinal);
            }

            return null;
        }

        protected override bool IsReadOnly(DataRow row, IDataReader reader)
        {
            DataColumn isReadOnlyColumn = row.Table.Columns["IsReadOnly"];
            object isReadOnly = row.ItemArray[isReadOnlyColumn.Ordinal];
            return GetSchemaItemValue<bool>(isReadOnly);
        }
    }
}
