/*
 * Procedure result-column provider for DB2 that changes only the type name: it is taken from the
 * reader when the ordinal is within the field count, else null.
 */
using System.Data;

namespace RalmeLia.Data.DB2
{
    internal class DB2ProcedureColumnSchemaProvider : ProcedureColumnSchemaProvider
    {
        public DB2ProcedureColumnSchemaProvider(DataContext dataContext) : base(dataContext)
        {
        }
        protected override string ColumnDataTypeName(DataRow row, IDataReader reader)
        {
            var columnOrdinal = ColumnOrdinal(row, reader);
            if (reader != null && columnOrdinal > -1 && columnOrdinal < reader.FieldCount)
                return reader.GetDataTypeName(columnOrdinal);
            return null;
        }
    }
}
