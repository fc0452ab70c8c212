using System;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Text;

namespace RalmeLia.Data.Odbc;

/// <summary>
/// byte[]
/// </summary>
public class OdbcHanaByteArrayTypeMapping : ByteArrayTypeMapping, IOdbcHanaTypeMapping
{
    public OdbcHanaByteArrayTypeMapping(string dbTypeName, DbType? dbType = DbType.Binary, int? size = null)
        : base(dbTypeName, dbType, size)
    {
    }

    /// <summary>
    /// The size is capped at 8000, and null also gives 8000.
    /// </summary>
    protected virtual int CalculateSize(int? size) => size is null or >= 8000 ? 8000 : size.Value;

    public override TypeMapping Clone(string dbTypeName, int? size)
    {
        return new OdbcHanaByteArrayTypeMapping(dbTypeName, DbType, size);
    }

    protected override void ConfigureParameter(DbParameter parameter, IAdoDbParameter adoDbParameter)
    {
        var parameterValue = parameter.Value;
        var val = parameterValue as string;
        int? valueSize = val != null ? val.Length : (parameterValue as byte[])?.Length;
        var maxSize = CalculateSize(parameter.Size);

        // Every value within the cap, as well as null, is sent with the cap as its size; a larger
        // or unmeasurable value gets -1.
        parameter.Size = parameterValue is null or DBNull ? maxSize : valueSize <= maxSize ? maxSize : -1;
    }

    protected override string GenerateNonNullSqlLiteral(object value)
    {
        var buffer = new StringBuilder();
        buffer.Append("0x");
        foreach (byte num in (byte[])value)
        {
            buffer.Append(num.ToString("X2", CultureInfo.InvariantCulture));
        }
        return buffer.ToString();
    }

    /// <summary>
    /// Builds a sized type name. A byte[] value's length takes precedence over parameter.Size; for
    /// example, 16 bytes give "varbinary(16)". A size of zero or less gives "(1)", because a zero
    /// length is not written. A name that already has a size, as a clone for "varbinary(16)" has,
    /// is kept as it is.
    /// </summary>
    public string ReBuildDbTypeName(DbParameter parameter)
    {
        if (DbTypeName.Contains('('))
        {
            return DbTypeName;
        }
        var size = parameter.Size;
        if (parameter.Value != null)
        {
            if (parameter.Value is byte[] buffer)
            {
                size = buffer.Length;
            }
        }
        return size > 0 ? DbTypeName + "(" + size + ")" : DbTypeName + "(1)";
    }
}
