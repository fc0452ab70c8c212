using System;
using System.Data;

namespace RalmeLia.Data
{
    /// <summary>
    /// Maps a unsigned 8-bit column to byte.
    /// </summary>
    public class ByteTypeMapping : TypeMapping
    {
        public ByteTypeMapping(string dbTypeName, DbType? dbType = null)
            : base(dbTypeName, typeof(byte), dbType)
        {
        }

        public override TypeMapping Clone(string dbTypeName, int? size)
            => new ByteTypeMapping(dbTypeName, DbType);
    }
}
