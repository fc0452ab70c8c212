/*
 * ODBC mappings for DateTime, DateTimeOffset and TimeSpan values, plus an interface for Hana
 * mappings. The DateTime and DateTimeOffset mappings differ from their bases only in the quoted
 * literal format. The TimeSpan mapping keeps the base behavior and only supplies Clone. Each Clone
 * here ignores the size argument and keeps the DbType.
 */
using System;
using System.Data;

namespace RalmeLia.Data.Odbc
{
    /// <summary>
    /// Date and time values over ODBC; literals are quoted without a type prefix.
    /// </summary>
    public class OdbcDateTimeTypeMapping : DateTimeTypeMapping
    {
        public OdbcDateTimeTypeMapping(string dbTypeName, DbType? dbType = null)
            : base(dbTypeName, dbType)
        {
        }

        public override TypeMapping Clone(string dbTypeName, int? size)
            => new OdbcDateTimeTypeMapping(dbTypeName, DbType);

        /// <summary>
        /// FFFFFF drops trailing zero digits of the fraction, and drops the dot too when the
        /// fraction is zero. A time of 10:30:00.250000 renders as 10:30:00.25, and a whole second
        /// as 10:30:00.
        /// </summary>
        protected override string SqlLiteralFormatString => "'{0:yyyy-MM-dd HH:mm:ss.FFFFFF}'";
    }

    public class OdbcDateTimeOffsetTypeMapping : TypeMapping
    {
        /// <summary>
        /// Passes typeof(DateTimeOffset) itself because it derives directly from TypeMapping rather
        /// than from a typed base.
        /// </summary>
        public OdbcDateTimeOffsetTypeMapping(string dbTypeName, DbType? dbType = null)
            : base(dbTypeName, typeof(DateTimeOffset), dbType)
        {
        }

        public override TypeMapping Clone(string dbTypeName, int? size)
            => new OdbcDateTimeOffsetTypeMapping(dbTypeName, DbType);

        /// <summary>
        /// zzz appends the offset with its sign, hours and minutes, so a +2 hour offset ends in
        /// +02:00.
        /// </summary>
        protected override string SqlLiteralFormatString => "'{0:yyyy-MM-dd HH:mm:ss.FFFFFFzzz}'";
    }

    public class OdbcTimeSpanTypeMapping : TimeSpanTypeMapping
    {
        public OdbcTimeSpanTypeMapping(string dbTypeName, DbType? dbType = null)
            : base(dbTypeName, dbType)
        {
        }

        public override TypeMapping Clone(string dbTypeName, int? size)
            => new OdbcTimeSpanTypeMapping(dbTypeName, DbType);
    }

    /// <summary>
    /// Hana mappings that write their own sized type name into a regenerated parameter header.
    /// </summary>
    public interface IOdbcHanaTypeMapping
    {
        string ReBuildDbTypeName(System.Data.Common.DbParameter parameter);
    }
}
