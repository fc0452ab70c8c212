/*
 * Int type mapping that records a DB2Type, which defaults to DB2Type.Integer, on top of an
 * IntTypeMapping built from the type name.
 */
using IBM.Data.Db2;
using System;
using System.Data;

namespace RalmeLia.Data.DB2
{
    public class DB2IntTypeMapping : IntTypeMapping
    {
        private readonly DB2Type _db2Type;

        public DB2IntTypeMapping(string dbTypeName, DB2Type db2Type = DB2Type.Integer, DbType dbType = DbType.Int32)
            : base(dbTypeName, null)
        {
            _db2Type = db2Type;
        }

        /// <summary>
        /// Cloning yields an int mapping, keeping the DB2 type.
        /// </summary>
        public override TypeMapping Clone(string dbTypeName, int? size)
        {
            // Only the new type name and the stored DB2Type reach the copy; the remaining
            // constructor parameters take their defaults.
            return new DB2IntTypeMapping(dbTypeName, _db2Type);
        }
    }
}
