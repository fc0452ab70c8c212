/*
 * Short type mapping that records a required DB2Type, with DbType defaulting to DbType.Int16.
 */
using IBM.Data.Db2;
using System;
using System.Data;

namespace RalmeLia.Data.DB2
{
    public class DB2ShortTypeMapping : ShortTypeMapping
    {
        private readonly DB2Type _db2Type;

        public DB2ShortTypeMapping(string dbTypeName, DB2Type db2Type, DbType? dbType = DbType.Int16)
            : base(dbTypeName, dbType)
        {
            _db2Type = db2Type;
        }

        public override TypeMapping Clone(string dbTypeName, int? size)
        {
            // The copy keeps both the stored DB2Type and the DbType under the new type name.
            return new DB2ShortTypeMapping(dbTypeName, _db2Type, DbType);
        }
    }
}
