using System;
using System.Data;
using System.Globalization;
using System.Text;

namespace RalmeLia.Data
{
    /// <summary>
    /// Maps a binary column to byte[].
    /// </summary>
    public class ByteArrayTypeMapping : TypeMapping
    {
        public ByteArrayTypeMapping(string dbTypeName, DbType? dbType = System.Data.DbType.Binary, int? size = null)
            : base(dbTypeName, typeof(byte[]), dbType, false, size)
        {
        }

        public override TypeMapping Clone(string dbTypeName, int? size)
            => new ByteArrayTypeMapping(dbTypeName, DbType, size);

        /// <summary>
        /// Writes the bytes as a hex literal: { 1, 255 } gives X'01FF'.
        /// </summary>
        protected override string GenerateNonNullSqlLiteral(object value)
        {
            var builder = new StringBuilder("X'");
            foreach (var b in (byte[])value)
            {
                builder.Append(b.ToString("X2", CultureInfo.InvariantCulture));
            }

            return builder.Append('\'').ToString();
        }
    }
}
