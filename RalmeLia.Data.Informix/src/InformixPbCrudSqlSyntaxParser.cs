/*
 * Overrides two steps of the base CRUD parser: top expressions are never handled here, and
 * DateTime values become quoted invariant-culture literals.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Globalization;

namespace RalmeLia.Data.Informix
{
    class InformixPbCrudSqlSyntaxParser : PbCrudSqlSyntaxParser
    {
        public InformixPbCrudSqlSyntaxParser(ISqlGenerationHelper helper, ITypeMapper typeMapper, IDataContextOptions contextOptions)
            : base(helper, typeMapper, contextOptions)
        {
        }

        protected override bool TryHandleTopExpression(IList<string> tokens, int tokenIndex, object value)
        {
            return false;
        }

        protected override string GetParameterLiteral(Type type, object value)
        {
            if (value is DateTime)
            {
                var dateTime = (DateTime)value;
                // A value with zero time-of-day ticks gets the date only; any other time, even
                // milliseconds, uses the seconds pattern, so fractions of a second are dropped.
                var format = dateTime.TimeOfDay.Ticks == 0 ? "yyyy-MM-dd" : "yyyy-MM-dd HH:mm:ss";
                return "'" + dateTime.ToString(format, CultureInfo.InvariantCulture) + "'";
            }

            return base.GetParameterLiteral(type, value);
        }
    }
}
