/*
 * Float type mapping that records a DB2Type, which callers must supply, while DbType defaults to
 * null unless it is given.
 */
using IBM.Data.Db2;
using System.Data;

namespace RalmeLia.Data.DB2
{
    public class DB2FloatTypeMapping : FloatTypeMapping
    {
        private readonly DB2Type _db2Type;

        public DB2FloatTypeMapping(string dbTypeName, DB2Type db2Type, DbType? dbType = null)
            : base(dbTypeName, dbType)
        {
            _db2Type = db2Type;
        }

        public override TypeMapping Clone(string dbTypeName, int? size)
        {
            // Copies keep the DB2Type and DbType under the new type name.
            return new DB2FloatTypeMapping(dbTypeName, _db2Type, DbType);
        }
    }
}
