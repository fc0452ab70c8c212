using System;
using System.Data;

namespace RalmeLia.Data
{
    /// <summary>
    /// Maps a 64-bit column to long.
    /// </summary>
    public class LongTypeMapping : TypeMapping
    {
        public LongTypeMapping(string dbTypeName, DbType? dbType = null)
            : base(dbTypeName, typeof(long), dbType)
        {
        }

        /// <summary>
        /// The size is not used, since a 64-bit integer has a fixed width; the DbType is kept.
        /// </summary>
        public override TypeMapping Clone(string dbTypeName, int? size)
            => new LongTypeMapping(dbTypeName, DbType);
    }
}
