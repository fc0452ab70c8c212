/*
 * Reports each procedure result column's type name from the live data reader at that column's
 * ordinal, giving null when no reader is passed.
 */
using System.Data;

namespace RalmeLia.Data.Odbc;
internal class OdbcAseProcedureColumnSchemaProvider : ProcedureColumnSchemaProvider
{
    public OdbcAseProcedureColumnSchemaProvider(DataContext dataContext)
        : base(dataContext)
    {
    }

    protected override string ColumnDataTypeName(DataRow row, IDataReader reader)
    {
        var ordinal = ColumnOrdinal(row, reader);
        return reader?.GetDataTypeName(ordinal);
    }
}
