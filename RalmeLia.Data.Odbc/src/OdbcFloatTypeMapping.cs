/*
 * Maps float values for the ODBC provider by wrapping each non-null base literal as CAST(literal
 * AS store type name), so the database types it as this mapping's type.
 */
namespace RalmeLia.Data.Odbc
{
    public class OdbcFloatTypeMapping : FloatTypeMapping
    {
        public OdbcFloatTypeMapping(string dbTypeName, System.Data.DbType? dbType = null) : base(dbTypeName, dbType)
        {
        }
        public override TypeMapping Clone(string dbTypeName, int? size)
        {
            return new OdbcFloatTypeMapping(dbTypeName, DbType);
        }
        protected override string GenerateNonNullSqlLiteral(object value)
        {
            return $"CAST({base.GenerateNonNullSqlLiteral(value)} AS {DbTypeName})";
        }
    }
}
