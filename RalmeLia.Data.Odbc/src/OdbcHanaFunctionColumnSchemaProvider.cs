/*
 * Reports a HANA function column's data type as the name the reader gives for the column at that
 * row's ordinal, replacing the base lookup.
 */
using System.Data;

namespace RalmeLia.Data.Odbc
{
    internal class OdbcHanaFunctionColumnSchemaProvider : FunctionColumnSchemaProvider
    {
        public OdbcHanaFunctionColumnSchemaProvider(DataContext dataContext) : base(dataContext)
        {
        }

        protected override string ColumnDataTypeName(DataRow row, IDataReader reader)
        {
            var colNum = this.ColumnOrdinal(row, reader);

            // When the reader is null, the null-conditional call returns null instead of throwing.
            return reader?.GetDataTypeName(colNum);
        }
    }
}
