using System;
using System.Data;

namespace RalmeLia.Data
{
    /// <summary>
    /// Maps a date and time column to DateTime.
    /// </summary>
    public class DateTimeTypeMapping : TypeMapping
    {
        public DateTimeTypeMapping(string dbTypeName, DbType? dbType = null)
            : base(dbTypeName, typeof(DateTime), dbType)
        {
        }

        public override TypeMapping Clone(string dbTypeName, int? size)
            => new DateTimeTypeMapping(dbTypeName, DbType);

        /// <summary>
        /// Literals are written as '&#123;0:yyyy-MM-dd HH:mm:ss.fffffff&#125;'.
        /// </summary>
        protected override string SqlLiteralFormatString => "'{0:yyyy-MM-dd HH:mm:ss.fffffff}'";
    }
}
