/*
 * Date and time mapping for ASE over ODBC whose SQL literals are quoted as yyyy-MM-dd HH:mm:ss, so
 * fractional seconds are left out. For a mapping whose DbType is Date, the parameter is cast to
 * OdbcParameter after the base setup and given OdbcType.Date. A parameter of any other class makes
 * that cast throw.
 */
using System.Data;
using System.Data.Common;
using System.Data.Odbc;

namespace RalmeLia.Data.Odbc
{
    internal class OdbcAseDateTimeTypeMapping : DateTimeTypeMapping
    {
        private const string DateTimeFormatConst = "{0:yyyy-MM-dd HH:mm:ss}";

        public OdbcAseDateTimeTypeMapping(string dbTypeName, DbType? dbType = default) : base(dbTypeName, dbType)
        {
        }

        protected override string SqlLiteralFormatString => "'" + DateTimeFormatConst + "'";

        protected override void ConfigureParameter(DbParameter parameter, IAdoDbParameter adoDbParameter)
        {
            base.ConfigureParameter(parameter, adoDbParameter);
            if (this.DbType == DbType.Date) ((OdbcParameter)parameter).OdbcType = OdbcType.Date;
        }

        /// <summary>
        /// The size argument is ignored; only the name and DbType carry over.
        /// </summary>
        public override TypeMapping Clone(string dbTypeName, int? size)
        {
            return new OdbcAseDateTimeTypeMapping(dbTypeName, DbType);
        }
    }
}
