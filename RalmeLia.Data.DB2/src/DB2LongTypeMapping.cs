/*
 * Long type mapping that records a required DB2Type on top of a LongTypeMapping built from the
 * type name alone.
 */
using IBM.Data.Db2;

namespace RalmeLia.Data.DB2
{
    public class DB2LongTypeMapping : LongTypeMapping
    {
        private readonly DB2Type _db2Type;

        public DB2LongTypeMapping(string dbTypeName, DB2Type db2Type, bool unicode = false, int? size = null)
            : base(dbTypeName, null)
        {
            _db2Type = db2Type;
        }

        public override TypeMapping Clone(string dbTypeName, int? size)
        {
            // The copy gets the new type name together with this mapping's DB2Type, its IsUnicode
            // value and the requested size.
            return new DB2LongTypeMapping(dbTypeName, _db2Type, IsUnicode, size);
        }
    }
}
