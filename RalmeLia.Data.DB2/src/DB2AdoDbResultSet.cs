/*
 * Result set over a DB2AdoDbDataVisitor and DB2TypeMapper; every argument, including the
 * trimSpaces flag, goes straight to AdoDbResultSet.
 */
using IBM.Data.Db2;
using System.Dynamic;

namespace RalmeLia.Data.DB2
{
    internal class DB2AdoDbResultSet<TModel> : AdoDbResultSet<TModel>
    {
        public DB2AdoDbResultSet(DB2AdoDbDataVisitor dataVisitor, 
            DB2TypeMapper typeMapper,
            bool trimSpaces) : base(dataVisitor, typeMapper, trimSpaces)
        {
        }
    }
}
