/*
 * Generic ODBC byte-array mappings. The sized one renders hex literals and picks a parameter size
 * from the value; the long one always sends size -1. Unlike the ASE byte-array mapping, both run
 * the base parameter setup first. The sized one also takes its starting size from the mapping's
 * own Size rather than from the parameter's.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Text;

namespace RalmeLia.Data.Odbc
{
    /// <summary>
    /// Binary data over ODBC, sized up to 8000 bytes; a longer value is sent with size -1.
    /// </summary>
    public class OdbcByteArrayTypeMapping : ByteArrayTypeMapping
    {
        public OdbcByteArrayTypeMapping(string dbTypeName, DbType? dbType = System.Data.DbType.Binary, int? size = null)
            : base(dbTypeName, dbType, size)
        {
        }

        public override TypeMapping Clone(string dbTypeName, int? size)
            => new OdbcByteArrayTypeMapping(dbTypeName, DbType, size);

        /// <summary>
        /// Sizes 1 to 7999 pass through. Null, zero, negative values and anything from 8000 up give
        /// 8000.
        /// </summary>
        protected virtual int CalculateSize(int? size)
            => size != null && size < 8000 && size > 0 ? size.Value : 8000;

        protected override void ConfigureParameter(DbParameter parameter, IAdoDbParameter adoDbParameter)
        {
            base.ConfigureParameter(parameter, adoDbParameter);

            var value = parameter.Value;
            // Only byte arrays have a length here. A string or any other value yields null, which
            // fails the comparison below and gets -1.
            int? valueLength = (value as byte[])?.Length;
            int sizeCandidate = CalculateSize(Size);
            // A null mapping Size starts at 8000, so a 500-byte array gets 8000 and a 10000-byte
            // array gets -1. Null and DBNull get 8000.
            parameter.Size = value == null || value == DBNull.Value || valueLength <= sizeCandidate
                ? sizeCandidate
                : -1;
        }

        /// <summary>
        /// Hex literal: { 1, 255 } gives 0x01FF.
        /// </summary>
        protected override string GenerateNonNullSqlLiteral(object value)
        {
            var builder = new StringBuilder("0x");
            // An empty array produces just 0x.
            foreach (byte b in (byte[])value)
            {
                builder.Append(b.ToString("X2", CultureInfo.InvariantCulture));
            }

            return builder.ToString();
        }
    }

    /// <summary>
    /// Long (unbounded) binary data: sent without a size.
    /// </summary>
    public class OdbcLongByteArrayTypeMapping : OdbcByteArrayTypeMapping
    {
        public OdbcLongByteArrayTypeMapping(string dbTypeName, DbType? dbType = System.Data.DbType.Binary)
            : base(dbTypeName, dbType)
        {
        }

        /// <summary>
        /// The size argument is dropped because this mapping never sends a bounded size.
        /// </summary>
        public override TypeMapping Clone(string dbTypeName, int? size)
            => new OdbcLongByteArrayTypeMapping(dbTypeName, DbType);

        protected override void ConfigureParameter(DbParameter parameter, IAdoDbParameter adoDbParameter)
        {
            base.ConfigureParameter(parameter, adoDbParameter);
            // Runs after the sized logic in the base class, so -1 always wins whatever the value.
            parameter.Size = -1;
        }
    }
}
