using System;
using System.Data;

namespace RalmeLia.Data
{
    /// <summary>
    /// Maps a unsigned 32-bit column to uint.
    /// </summary>
    public class UIntTypeMapping : TypeMapping
    {
        public UIntTypeMapping(string dbTypeName, DbType? dbType = null)
            : base(dbTypeName, typeof(uint), dbType)
        {
        }

        public override TypeMapping Clone(string dbTypeName, int? size)
            => new UIntTypeMapping(dbTypeName, DbType);
    }
}
