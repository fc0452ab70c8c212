/*
 * Maps byte[] values to HANA binary columns through ODBC. Parameters are bound as VarBinary and
 * sized against an 8000 cap, literals are written in hex, and clones keep the DbType while taking
 * the new name and size. Rebuilding a sized type name is not supported here.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.Odbc;
using System.Globalization;
using System.Linq;
using System.Text;

namespace RalmeLia.Data.Odbc;

/// <summary>
/// 类型映射关系：byte[]
/// </summary>
public class OdbcHanaArrayTypeMapping : ByteArrayTypeMapping, IOdbcHanaTypeMapping
{
    public OdbcHanaArrayTypeMapping(string dbTypeName, DbType? dbType = DbType.Binary, int? size = null)
        : base(dbTypeName, dbType, size)
    {
    }

    /// <summary>
    /// Null or 8000 and above become 8000, and smaller sizes are kept; for example, 100 stays 100
    /// and 10000 becomes 8000.
    /// </summary>
    protected virtual int CalculateSize(int? size) => size is null or >= 8000 ? 8000 : size.Value;

    public override TypeMapping Clone(string dbTypeName, int? size)
    {
        return new OdbcHanaArrayTypeMapping(dbTypeName, DbType, size);
    }

    protected override void ConfigureParameter(DbParameter parameter, IAdoDbParameter adoDbParameter)
    {
        if (parameter is OdbcParameter odbcParameter)
        {
            odbcParameter.OdbcType = OdbcType.VarBinary;
        }
        var parameterValue = parameter.Value;
        var val = parameterValue as string;
        int? valueSize =val != null? val.Length : (parameterValue as byte[])?.Length;
        var maxSize = CalculateSize(parameter.Size);


        // A value within the cap gets the cap, not its own length: with Size 100, a 50-byte value
        // gives 100 and a 200-byte value gives -1. A null value gives the cap. A value that is
        // neither string nor byte[] leaves valueSize null, the comparison is false, and the result
        // is -1.
        parameter.Size = parameterValue is null or DBNull ? maxSize : valueSize <= maxSize ? maxSize : -1;
    }

    protected override string GenerateNonNullSqlLiteral(object value)
    {
        var buffer = new StringBuilder();
        buffer.Append("0x");
        foreach (byte num in (byte[])value)
        {
            // Two uppercase hex digits per byte, so bytes 0x0A and 0xFF give 0x0AFF.
            buffer.Append(num.ToString("X2", CultureInfo.InvariantCulture));
        }
        return buffer.ToString();
    }

    public string ReBuildDbTypeName(DbParameter parameter)
    {
        throw new NotSupportedException();
    }
}
