/*
 * Result set that passes the ASE data visitor, type mapper and trim-spaces flag straight to
 * AdoDbResultSet.
 */
namespace RalmeLia.Data.Odbc
{
    internal class OdbcAseAdoDbResultSet<TModel> : AdoDbResultSet<TModel>
    {
        public OdbcAseAdoDbResultSet(OdbcAseAdoDbDataVisitor dataVisitor, OdbcAseTypeMapper typeMapper, bool trimSpaces)
            : base(dataVisitor, typeMapper, trimSpaces)
        {
        }
    }
}
