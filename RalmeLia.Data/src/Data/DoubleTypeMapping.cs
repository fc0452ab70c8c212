using System;
using System.Data;

namespace RalmeLia.Data
{
    /// <summary>
    /// Maps a double precision column to double.
    /// </summary>
    public class DoubleTypeMapping : TypeMapping
    {
        public DoubleTypeMapping(string dbTypeName, DbType? dbType = null)
            : base(dbTypeName, typeof(double), dbType)
        {
        }

        public override TypeMapping Clone(string dbTypeName, int? size)
            => new DoubleTypeMapping(dbTypeName, DbType);

        /// <summary>
        /// Literals are written as &#123;0:R&#125;.
        /// </summary>
        protected override string SqlLiteralFormatString => "{0:R}";
    }
}
