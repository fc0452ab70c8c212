/*
 * Maps double values for the ODBC provider. A non-null literal with no E or e gets E0 appended, so
 * 1.5 becomes 1.5E0 and is read as approximate numeric rather than exact decimal.
 */
using System;

namespace RalmeLia.Data.Odbc
{
    public class OdbcDoubleTypeMapping : DoubleTypeMapping
    {
        public OdbcDoubleTypeMapping(string dbTypeName, System.Data.DbType? dbType = null) : base(dbTypeName, dbType)
        {
        }

        public override TypeMapping Clone(string dbTypeName, int? size)
        {
            return new OdbcDoubleTypeMapping(dbTypeName, DbType);
        }

        protected override string GenerateNonNullSqlLiteral(object value)
        {
            var result= base.GenerateNonNullSqlLiteral(value);
            if(!result.Contains("E") && !result.Contains("e"))
            {
                return result + "E0";
            }
            return result;
        }
    }
}
