using System;
using System.Data;

namespace RalmeLia.Data
{
    /// <summary>
    /// Maps a unsigned 64-bit column to ulong.
    /// </summary>
    public class ULongTypeMapping : TypeMapping
    {
        public ULongTypeMapping(string dbTypeName, DbType? dbType = null)
            : base(dbTypeName, typeof(ulong), dbType)
        {
        }

        public override TypeMapping Clone(string dbTypeName, int? size)
            => new ULongTypeMapping(dbTypeName, DbType);
    }
}
