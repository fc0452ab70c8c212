using System;
using System.Data;

namespace RalmeLia.Data
{
    /// <summary>
    /// Maps a time of day column to TimeSpan.
    /// </summary>
    public class TimeSpanTypeMapping : TypeMapping
    {
        public TimeSpanTypeMapping(string dbTypeName, DbType? dbType = null)
            : base(dbTypeName, typeof(TimeSpan), dbType)
        {
        }

        public override TypeMapping Clone(string dbTypeName, int? size)
            => new TimeSpanTypeMapping(dbTypeName, DbType);

        /// <summary>
        /// Literals are written as '&#123;0:c&#125;'.
        /// </summary>
        protected override string SqlLiteralFormatString => "'{0:c}'";
    }
}
