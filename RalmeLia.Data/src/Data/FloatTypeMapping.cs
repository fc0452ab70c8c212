using System;
using System.Data;

namespace RalmeLia.Data
{
    /// <summary>
    /// Maps a single precision column to float.
    /// </summary>
    public class FloatTypeMapping : TypeMapping
    {
        public FloatTypeMapping(string dbTypeName, DbType? dbType = null)
            : base(dbTypeName, typeof(float), dbType)
        {
        }

        public override TypeMapping Clone(string dbTypeName, int? size)
            => new FloatTypeMapping(dbTypeName, DbType);

        /// <summary>
        /// Literals are written as &#123;0:R&#125;.
        /// </summary>
        protected override string SqlLiteralFormatString => "{0:R}";
    }
}
