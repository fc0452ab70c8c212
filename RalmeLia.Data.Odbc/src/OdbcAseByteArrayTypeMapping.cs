/*
 * Maps byte arrays to ASE binary columns over ODBC and renders them as hex literals. When a
 * parameter is configured, image columns get OdbcType.Image. The parameter size is then chosen
 * from the value's length against a cap of 8000.
 */
using System;
using System.Globalization;
using System.Text;
using System.Data;
using System.Data.Common;
using System.Data.Odbc;

namespace RalmeLia.Data.Odbc
{
    public class OdbcAseByteArrayTypeMapping : ByteArrayTypeMapping
    {
        public OdbcAseByteArrayTypeMapping(string dbTypeName, DbType? dbType = DbType.Binary, int? size = null) : base(dbTypeName, dbType, size)
        {
        }

        /// <summary>
        /// Keeps sizes from 1 to 7999. Null, zero, negative values and anything from 8000 up become
        /// 8000.
        /// </summary>
        protected virtual int CalculateSize(int? size)
        {
            return size != null && size < 8000 && size > 0 ? size.Value : 8000;
        }

        public override TypeMapping Clone(string dbTypeName, int? size)

        {
            return new OdbcAseByteArrayTypeMapping(dbTypeName, this.DbType , size);
        }

        protected override void ConfigureParameter(DbParameter parameter, IAdoDbParameter adoDbParameter)
        {

            // The comparison ignores case, so a mapping named Image also matches.
            if (this.DbTypeName.Equals("image", StringComparison.OrdinalIgnoreCase))
            {
                if (parameter is OdbcParameter oracleParameter)
                {
                    oracleParameter.OdbcType = System.Data.Odbc.OdbcType.Image;
                }
            }

            object value = parameter.Value;
            string valueString = value as string;
            // Strings count by characters and byte arrays by bytes. Any other value type gives
            // null.
            int? valueLength = value is string
                ? valueString!.Length
                : (value as byte[])?.Length;

            // Starts from the parameter's current Size, not from this mapping's Size.
            int sizeCandidate = CalculateSize(parameter.Size);

            // A 100-byte array gets 8000 and a 9000-byte array gets -1. Null and DBNull get 8000.
            // A value that is neither a string nor a byte array also gets -1, because its null
            // length fails the comparison.
            parameter.Size = value == null || value == DBNull.Value || valueLength <= sizeCandidate
                ? sizeCandidate
                : -1;

        }



        protected override string GenerateNonNullSqlLiteral(object value)
        {
            var stringBuilder = new StringBuilder();

            // Each byte adds two uppercase hex digits, so {10, 171} gives 0x0AAB and an empty
            // array gives just 0x.
            stringBuilder.Append("0x");

            foreach (byte b in (byte[])value)
            {
                stringBuilder.Append(b.ToString("X2", CultureInfo.InvariantCulture));
            }

            return stringBuilder.ToString();
        }
    }
}
