/*
 * Maps TimeSpan to ASE time over ODBC by sending the value as an ANSI string. After the base
 * setup, a TimeSpan value is rewritten with the invariant culture as hours, minutes, seconds and
 * six fractional digits. SQL literals use the same pattern in quotes.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Globalization;

namespace RalmeLia.Data.Odbc
{
    internal class OdbcAseTimeTypeMapping : TimeSpanTypeMapping
    {
        /// <summary>
        /// hh is the hours component only, so days are dropped: 1 day 2 h 3 min 4.5 s formats as
        /// 02:03:04.500000.
        /// </summary>
        private const string DateTimeFormatConst = "{0:hh\\:mm\\:ss\\.ffffff}";

        public OdbcAseTimeTypeMapping(string dbTypeName, DbType? dbType = default) : base(dbTypeName, dbType)
        {
        }

        protected override string SqlLiteralFormatString => "'" + DateTimeFormatConst + "'";

        protected override void ConfigureParameter(DbParameter parameter, IAdoDbParameter adoDbParameter)
        {
            base.ConfigureParameter(parameter, adoDbParameter);
           
            object parameterValue = parameter.Value;
            if (parameterValue is TimeSpan)
            {
                var time = (TimeSpan)parameterValue;
                parameter.Value = string.Format(CultureInfo.InvariantCulture, DateTimeFormatConst, time);
                parameter.DbType = DbType.AnsiString;
            }
        }

        public override TypeMapping Clone(string dbTypeName, int? size)
        {
            return new OdbcAseTimeTypeMapping(dbTypeName, DbType);
        }
    }
}
