/*
 * Decimal type mapping that also records a DB2Type, which defaults to DB2Type.Decimal, with DbType
 * defaulting to DbType.Decimal.
 */
using IBM.Data.Db2;
using System;
using System.Data;

namespace RalmeLia.Data.DB2
{
    public class DB2DecimalTypeMapping : DecimalTypeMapping
    {
        private readonly DB2Type _db2Type;

        public DB2DecimalTypeMapping(string dbTypeName, DB2Type db2Type = DB2Type.Decimal, DbType? dbType = DbType.Decimal)
            : base(dbTypeName, dbType)
        {
            _db2Type = db2Type;
        }

        public override TypeMapping Clone(string dbTypeName, int? size)
        {
            // The copy takes the new type name and keeps this mapping's DB2Type and DbType.
            return new DB2DecimalTypeMapping(dbTypeName, _db2Type, DbType);
        }
    }
}
