/*
 * Maps bool model values to a database type, writes SQL literals as 1 or 0, and converts values
 * read from the database back to bool.
 */
using System;
using System.Data;

namespace RalmeLia.Data
{
    public class BoolTypeMapping : TypeMapping
    {
        public BoolTypeMapping(string dbTypeName, DbType? dbType = null)
            : base(dbTypeName, typeof(bool), dbType, false, 30)
        {
        }
        public override TypeMapping Clone(string dbTypeName, int? size)
            => new BoolTypeMapping(dbTypeName, DbType);

        protected override string GenerateNonNullSqlLiteral(object value)
            => (bool)value ? "1" : "0";

        /// <summary>
        /// Besides what the base accepts, every integral, floating-point and decimal model type is
        /// allowed.
        /// </summary>
        protected override bool IsAssignable(Type modelType, Type dbType)
            => base.IsAssignable(modelType, dbType) || (
                modelType == typeof(sbyte) ||
                modelType == typeof(short) ||
                modelType == typeof(int) ||
                modelType == typeof(long) ||
                modelType == typeof(byte) ||
                modelType == typeof(ushort) ||
                modelType == typeof(uint) ||
                modelType == typeof(ulong) ||
                modelType == typeof(float) ||
                modelType == typeof(double) ||
                modelType == typeof(decimal));

        public override object ChangeDbType(object dbValue)
        {
            if (Convert.IsDBNull(dbValue) || dbValue == null)
            {
                // Both DBNull and null map to null.
                return null;
            }
            if (dbValue.GetType() == ClrType)
            {
                return dbValue;
            }
            // Integer strings go through int first: "1" becomes 1 and then true, "0" becomes
            // false. Other strings such as "True" are passed to Convert.ChangeType as they are and
            // throw if they are not a boolean word.
            if (dbValue is string boolValue && int.TryParse(boolValue, out var intValue))
            {
                dbValue = intValue;
            }

            return Convert.ChangeType(dbValue, ClrType);
        }
    }
}
