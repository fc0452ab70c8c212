/*
 * Builds Oracle-specific SQL literals and type names for CRUD syntax parsing, deferring to the
 * base parser for everything else. DateTime and TimeSpan values become TO_DATE or TO_TIMESTAMP
 * calls. When the options are OracleDataContextOptions, MapDateTimeAndTimeToTimeStamp chooses the
 * function and whether fractional seconds are kept. The same flag makes GetTypeName report "date"
 * for both types when timestamps are not mapped.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace RalmeLia.Data.Oracle
{
    internal class OraclePbCrudSqlSyntaxParser : PbCrudSqlSyntaxParser
    {
        public OraclePbCrudSqlSyntaxParser(ISqlGenerationHelper helper, ITypeMapper typeMapper, IDataContextOptions contextOptions)
            : base(helper, typeMapper, contextOptions)
        {
        }

        /// <summary>
        /// Returns false for every token list and value, so no top expression is handled by this
        /// override.
        /// </summary>
        protected override bool TryHandleTopExpression(IList<string> tokens, int tokenIndex, object value)
        {
            return false;
        }

        /// <summary>
        /// Only boxed DateTime and TimeSpan values are rewritten; null and every other value go to
        /// the base literal builder.
        /// </summary>
        protected override string GetParameterLiteral(Type type, object value)
        {
            if (value is DateTime)
            {
                var date = (DateTime)value;
                return this.GetDateTimeLiteral(date);
            }

            if (value is TimeSpan)
            {
                var time = (TimeSpan)value;
                return this.GetTimeSpanLiteral(time);
            }

            return base.GetParameterLiteral(type, value);
        }

        protected override string GetTypeName(Type type, object value)
        {
            if (type is not null)
            {
                // Unwraps Nullable so DateTime? and TimeSpan? match the checks below, and the
                // unwrapped type is what base receives.
                type = Nullable.GetUnderlyingType(type) ?? type;
                if (type == typeof(DateTime) || type == typeof(TimeSpan))
                {
                    // If the options are not OracleDataContextOptions, this branch is skipped and
                    // the base type name is used.
                    if (this._dataContextOptions is OracleDataContextOptions options && !options.MapDateTimeAndTimeToTimeStamp)
                    {
                        return "date";
                    }
                }
            }

            return base.GetTypeName(type, value);
        }

        private string GetDateTimeLiteral(DateTime date)
        {
            string sqlFormat = "DD-MM-YYYY HH24:MI:SS";
            string strFormat = @"dd-MM-yyyy HH:mm:ss";
            string oracleFunction = "TO_DATE";

            // A value at exactly midnight always gets a date-only TO_DATE literal, whatever the
            // timestamp option is.
            if (date.TimeOfDay.Ticks == 0)
            {
                sqlFormat = "DD-MM-YYYY";
                strFormat = @"dd-MM-yyyy";
            }
            else if (this._dataContextOptions is OracleDataContextOptions options && options.MapDateTimeAndTimeToTimeStamp)
            {
                oracleFunction = "TO_TIMESTAMP";
                // The fraction is written only when the millisecond component is nonzero, so ticks
                // below one millisecond alone keep the seconds-only format; FFFFFF drops trailing
                // zeros, so 250 ms prints as ".25".
                if (date.Millisecond > 0)
                {
                    sqlFormat = "DD-MM-YYYY HH24:MI:SS.FF";
                    strFormat = @"dd-MM-yyyy HH:mm:ss.FFFFFF";
                }
            }

            // The invariant culture keeps the separators and digits matching the Oracle format
            // mask.
            var str = date.ToString(strFormat, CultureInfo.InvariantCulture);
            return $"{oracleFunction}('{str}', '{sqlFormat}')";
        }

        /// <summary>
        /// Only the hours, minutes and seconds components are written, on the fixed day 01-01-1900;
        /// for example 1 h 30 min with timestamps mapped becomes TO_TIMESTAMP('01-01-1900
        /// 01:30:00', 'DD-MM-YYYY HH24:MI:SS').
        /// </summary>
        private string GetTimeSpanLiteral(TimeSpan time)
        {
            string sqlFormat = "DD-MM-YYYY HH24:MI:SS";
            string strFormat = @"hh\:mm\:ss";
            string oracleFunction = "TO_TIMESTAMP";

            if (this._dataContextOptions is OracleDataContextOptions options && !options.MapDateTimeAndTimeToTimeStamp)
            {
                oracleFunction = "TO_DATE";
            }
            else if (time.Milliseconds > 0)
            {
                sqlFormat = "DD-MM-YYYY HH24:MI:SS.FF";
                strFormat = @"hh\:mm\:ss\.ffffff";
            }

            var str = time.ToString(strFormat, CultureInfo.InvariantCulture);
            return $"{oracleFunction}('01-01-1900 {str}', '{sqlFormat}')";
        }
    }
}
