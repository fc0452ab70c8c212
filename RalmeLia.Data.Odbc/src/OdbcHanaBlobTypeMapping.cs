/*
 * Maps byte[] values to HANA blob columns. Each parameter is sized against an 8000 cap, and
 * literals are written as 0x followed by hex. Unlike the array mapping, it leaves the
 * provider-specific parameter type untouched.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Text;

namespace RalmeLia.Data.Odbc;

/// <summary>
/// Blob
/// </summary>
public class OdbcHanaBlobTypeMapping : ByteArrayTypeMapping
{
    public OdbcHanaBlobTypeMapping(string dbTypeName, DbType? dbType = DbType.Binary, int? size = null)
        : base(dbTypeName, dbType, size)
    {
    }

    protected virtual int CalculateSize(int? size) => size is null or >= 8000 ? 8000 : size.Value;

    public override TypeMapping Clone(string dbTypeName, int? size)
    {
        return new OdbcHanaBlobTypeMapping(dbTypeName, DbType, size);
    }

    protected override void ConfigureParameter(DbParameter parameter, IAdoDbParameter adoDbParameter)
    {
        var parameterValue = parameter.Value;
        var val = parameterValue as string;
        int? valueSize = val != null ? val.Length : (parameterValue as byte[])?.Length;
        var maxSize = CalculateSize(parameter.Size);

        // Example: a Size of 100 gives a cap of 100, so a 50-byte value gets 100, a 200-byte value
        // gets -1, and null or DBNull gets 100.
        parameter.Size = parameterValue is null or DBNull ? maxSize : valueSize <= maxSize ? maxSize : -1;
    }

    protected override string GenerateNonNullSqlLiteral(object value)
    {
        var buffer = new StringBuilder();
        buffer.Append("0x");
        // The cast throws for any value that is not a byte[].
        foreach (byte num in (byte[])value)
        {
            buffer.Append(num.ToString("X2", CultureInfo.InvariantCulture));
        }
        return buffer.ToString();
    }
}
