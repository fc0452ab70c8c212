/*
 * Double type mapping that also records a DB2Type, which defaults to DB2Type.Double, with DbType
 * defaulting to DbType.Double.
 */
using IBM.Data.Db2;
using System.Data;

namespace RalmeLia.Data.DB2
{
    public class DB2DoubleTypeMapping : DoubleTypeMapping
    {
        private readonly DB2Type _db2Type;

        public DB2DoubleTypeMapping(string dbTypeName, DB2Type db2Type = DB2Type.Double, DbType? dbType = DbType.Double)
            : base(dbTypeName, dbType)
        {
            _db2Type = db2Type;
        }

        public override TypeMapping Clone(string dbTypeName, int? size)
        {
            // The copy takes the new type name and keeps this mapping's DB2Type and DbType.
            return new DB2DoubleTypeMapping(dbTypeName, _db2Type, DbType);
        }
    }
}
