using System;
using System.Data;

namespace RalmeLia.Data
{
    /// <summary>
    /// Maps a character column to string.
    /// </summary>
    public class StringTypeMapping : TypeMapping
    {
        public StringTypeMapping(string dbTypeName, DbType? dbType = null, bool unicode = false, int? size = null)
            : base(dbTypeName, typeof(string), dbType, unicode, size)
        {
        }

        public override TypeMapping Clone(string dbTypeName, int? size)
            => new StringTypeMapping(dbTypeName, DbType, IsUnicode, size);

        /// <summary>
        /// Quotes the text and doubles single quotes inside it: a'b gives 'a''b'.
        /// </summary>
        protected override string GenerateNonNullSqlLiteral(object value)
            => "'" + Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture).Replace("'", "''") + "'";
    }
}
