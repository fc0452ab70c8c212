using System;
using System.Data;

namespace RalmeLia.Data
{
    /// <summary>
    /// Maps a unsigned 16-bit column to ushort.
    /// </summary>
    public class UShortTypeMapping : TypeMapping
    {
        public UShortTypeMapping(string dbTypeName, DbType? dbType = null)
            : base(dbTypeName, typeof(ushort), dbType)
        {
        }

        public override TypeMapping Clone(string dbTypeName, int? size)
            => new UShortTypeMapping(dbTypeName, DbType);
    }
}
