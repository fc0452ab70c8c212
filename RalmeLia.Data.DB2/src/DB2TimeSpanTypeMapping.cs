/*
 * Time span type mapping for DB2 that only forwards the store type and DbType to
 * TimeSpanTypeMapping.
 */
using System.Data;

namespace RalmeLia.Data.DB2
{
    public class DB2TimeSpanTypeMapping : TimeSpanTypeMapping
    {
        public DB2TimeSpanTypeMapping(string storeType, DbType? dbType = null)
            : base(storeType, dbType)
        {
        }
    }
}
