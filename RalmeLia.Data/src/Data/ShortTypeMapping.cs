using System;
using System.Data;

namespace RalmeLia.Data
{
    /// <summary>
    /// Maps a 16-bit column to short.
    /// </summary>
    public class ShortTypeMapping : TypeMapping
    {
        public ShortTypeMapping(string dbTypeName, DbType? dbType = null)
            : base(dbTypeName, typeof(short), dbType)
        {
        }

        /// <summary>
        /// size is ignored because short has a fixed width; the DbType carries over.
        /// </summary>
        public override TypeMapping Clone(string dbTypeName, int? size)
            => new ShortTypeMapping(dbTypeName, DbType);
    }
}
