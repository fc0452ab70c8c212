using System;
using System.Data;

namespace RalmeLia.Data
{
    /// <summary>
    /// Maps a decimal column to decimal.
    /// </summary>
    public class DecimalTypeMapping : TypeMapping
    {
        public DecimalTypeMapping(string dbTypeName, DbType? dbType = null)
            : base(dbTypeName, typeof(decimal), dbType)
        {
        }

        /// <summary>
        /// Size is ignored; only the new type name and this DbType are carried over.
        /// </summary>
        public override TypeMapping Clone(string dbTypeName, int? size)
            => new DecimalTypeMapping(dbTypeName, DbType);
    }
}
