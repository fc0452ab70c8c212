/*
 * Narrows the base result set's constructor to HANA's visitor and type mapper; all other behavior
 * comes from the base class.
 */
using System.Data.Odbc;

namespace RalmeLia.Data.Odbc
{
    internal class OdbcHanaAdoDbResultSet<TModel> : AdoDbResultSet<TModel>
    {
        public OdbcHanaAdoDbResultSet(OdbcHanaAdoDbDataVisitor dataVisitor,
            OdbcHanaTypeMapper typeMapper, bool trimSpaces) : base(dataVisitor, typeMapper, trimSpaces)
        {
        }
    }
}
