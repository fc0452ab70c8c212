using System;
using System.Data;

namespace RalmeLia.Data
{
    /// <summary>
    /// Maps a 32-bit column to int.
    /// </summary>
    public class IntTypeMapping : TypeMapping
    {
        public IntTypeMapping(string dbTypeName, DbType? dbType = null)
            : base(dbTypeName, typeof(int), dbType)
        {
        }

        /// <summary>
        /// The size argument is not used and DbType carries over; only the type name changes.
        /// </summary>
        public override TypeMapping Clone(string dbTypeName, int? size)
            => new IntTypeMapping(dbTypeName, DbType);
    }
}
