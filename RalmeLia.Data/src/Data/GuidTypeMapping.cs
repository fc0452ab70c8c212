using System;
using System.Data;

namespace RalmeLia.Data
{
    /// <summary>
    /// Maps a uuid column to Guid.
    /// </summary>
    public class GuidTypeMapping : TypeMapping
    {
        public GuidTypeMapping(string dbTypeName, DbType? dbType = null)
            : base(dbTypeName, typeof(Guid), dbType)
        {
        }

        public override TypeMapping Clone(string dbTypeName, int? size)
            => new GuidTypeMapping(dbTypeName, DbType);

        /// <summary>
        /// Literals are written as '&#123;0&#125;'.
        /// </summary>
        protected override string SqlLiteralFormatString => "'{0}'";
    }
}
