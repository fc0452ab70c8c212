/*
 * Mapping for values read as plain object, which passes typeof(object) and the fixed arguments
 * false and 30 to TypeMapping; Clone keeps the DbType.
 */
using System.Data;

namespace RalmeLia.Data.DB2
{
    internal class DB2ObjectTypeMapping : TypeMapping
    {
        public DB2ObjectTypeMapping(string dbTypeName, DbType? dbType = null)
            : base(dbTypeName, typeof(object), dbType, false, 30)
        {
        }

        public override TypeMapping Clone(string dbTypeName, int? size)
        {
            return new DB2ObjectTypeMapping(dbTypeName, DbType);
        }
    }
}
