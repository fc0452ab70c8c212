using System;
using System.Data;
using System.Data.Common;
using Oracle.ManagedDataAccess.Client;

namespace RalmeLia.Data.Oracle;

/// <summary>
/// Oracle mappings that bind with a given OracleDbType, on top of the DbType.
/// </summary>
public abstract class OracleDbTypeMapping : OracleTypeMapping
{
    /// <summary>
    /// A null oracleDbType skips the override in ConfigureParameter, so the parameter is then typed
    /// by DbType alone.
    /// </summary>
    protected OracleDbTypeMapping(string dbTypeName, Type clrType, OracleDbType? oracleDbType, DbType? dbType = null, bool unicode = false, int? size = 30)
        : base(dbTypeName, clrType, dbType, unicode, size)
    {
        OracleDbType = oracleDbType;
    }

    public OracleDbType? OracleDbType { get; }

    protected override void ConfigureParameter(DbParameter parameter, IAdoDbParameter adoDbParameter)
    {
        base.ConfigureParameter(parameter, adoDbParameter);
        // This is set after the base configuration, so the mapping's OracleDbType is the last type
        // assigned. Parameters that are not OracleParameter keep only the DbType.
        if (OracleDbType.HasValue && parameter is OracleParameter oracleParameter)
        {
            oracleParameter.OracleDbType = OracleDbType.Value;
        }
    }
}

public class OracleByteTypeMapping : OracleDbTypeMapping
{
    public OracleByteTypeMapping(string dbTypeName, DbType? dbType = null)
        : base(dbTypeName, typeof(byte), global::Oracle.ManagedDataAccess.Client.OracleDbType.Byte, dbType)
    {
    }

    /// <summary>
    /// Fixed-width mappings ignore the size argument. A clone changes only the name and carries the
    /// DbType over.
    /// </summary>
    public override TypeMapping Clone(string dbTypeName, int? size)
        => new OracleByteTypeMapping(dbTypeName, DbType);
}

public class OracleShortTypeMapping : OracleDbTypeMapping
{
    public OracleShortTypeMapping(string dbTypeName, DbType? dbType = null)
        : base(dbTypeName, typeof(short), global::Oracle.ManagedDataAccess.Client.OracleDbType.Int16, dbType)
    {
    }

    public override TypeMapping Clone(string dbTypeName, int? size)
        => new OracleShortTypeMapping(dbTypeName, DbType);
}

public class OracleIntTypeMapping : OracleDbTypeMapping
{
    public OracleIntTypeMapping(string dbTypeName, DbType? dbType = null)
        : base(dbTypeName, typeof(int), global::Oracle.ManagedDataAccess.Client.OracleDbType.Int32, dbType)
    {
    }

    public override TypeMapping Clone(string dbTypeName, int? size)
        => new OracleIntTypeMapping(dbTypeName, DbType);
}

public class OracleLongTypeMapping : OracleDbTypeMapping
{
    public OracleLongTypeMapping(string dbTypeName, DbType? dbType = null)
        : base(dbTypeName, typeof(long), global::Oracle.ManagedDataAccess.Client.OracleDbType.Int64, dbType)
    {
    }

    public override TypeMapping Clone(string dbTypeName, int? size)
        => new OracleLongTypeMapping(dbTypeName, DbType);
}

public class OracleFloatTypeMapping : OracleDbTypeMapping
{
    public OracleFloatTypeMapping(string dbTypeName, DbType? dbType = null)
        : base(dbTypeName, typeof(float), global::Oracle.ManagedDataAccess.Client.OracleDbType.BinaryFloat, dbType)
    {
    }

    public override TypeMapping Clone(string dbTypeName, int? size)
        => new OracleFloatTypeMapping(dbTypeName, DbType);

    /// <summary>
    /// The "R" format writes a float that parses back to the same value, so 0.1f gives 0.1 and not
    /// a longer expansion.
    /// </summary>
    protected override string SqlLiteralFormatString => "{0:R}";
}

public class OracleDoubleTypeMapping : OracleDbTypeMapping
{
    public OracleDoubleTypeMapping(string dbTypeName, DbType? dbType = null)
        : base(dbTypeName, typeof(double), global::Oracle.ManagedDataAccess.Client.OracleDbType.BinaryDouble, dbType)
    {
    }

    public override TypeMapping Clone(string dbTypeName, int? size)
        => new OracleDoubleTypeMapping(dbTypeName, DbType);

    protected override string SqlLiteralFormatString => "{0:R}";
}

public class OracleDecimalTypeMapping : OracleDbTypeMapping
{
    public OracleDecimalTypeMapping(string dbTypeName, DbType? dbType = null)
        : base(dbTypeName, typeof(decimal), global::Oracle.ManagedDataAccess.Client.OracleDbType.Decimal, dbType)
    {
    }

    public override TypeMapping Clone(string dbTypeName, int? size)
        => new OracleDecimalTypeMapping(dbTypeName, DbType);
}

public class OracleDateTimeOffsetTypeMapping : OracleDbTypeMapping
{
    public OracleDateTimeOffsetTypeMapping(string dbTypeName, DbType? dbType = null)
        : base(dbTypeName, typeof(DateTimeOffset), global::Oracle.ManagedDataAccess.Client.OracleDbType.TimeStampTZ, dbType)
    {
    }

    public override TypeMapping Clone(string dbTypeName, int? size)
        => new OracleDateTimeOffsetTypeMapping(dbTypeName, DbType);

    /// <summary>
    /// FFFFFFF drops trailing zero digits, and it drops the dot too when there is no fraction. An
    /// offset of +02:00 at 13:05:00 gives TIMESTAMP '2024-01-31 13:05:00 +02:00'.
    /// </summary>
    protected override string SqlLiteralFormatString => "TIMESTAMP '{0:yyyy-MM-dd HH:mm:ss.FFFFFFF zzz}'";
}

/// <summary>
/// DATE binds as Date (second precision), every other name as TimeStamp.
/// </summary>
public class OracleDateTimeTypeMapping : OracleDbTypeMapping
{
    /// <summary>
    /// The OracleDbType is picked from the dbType argument, not from the type name. Only
    /// DbType.Date selects Date; null and every other value select TimeStamp.
    /// </summary>
    public OracleDateTimeTypeMapping(string dbTypeName, DbType? dbType = null)
        : base(dbTypeName, typeof(DateTime),
            dbType == System.Data.DbType.Date ? global::Oracle.ManagedDataAccess.Client.OracleDbType.Date : global::Oracle.ManagedDataAccess.Client.OracleDbType.TimeStamp, dbType)
    {
    }

    public override TypeMapping Clone(string dbTypeName, int? size)
        => new OracleDateTimeTypeMapping(dbTypeName, DbType);

    /// <summary>
    /// DATE '2024-01-31' or TIMESTAMP '2024-01-31 13:05:00.5'.
    /// </summary>
    protected override string GenerateNonNullSqlLiteral(object value)
        => DbType == System.Data.DbType.Date
            ? FormattableString.Invariant($"DATE '{(DateTime)value:yyyy-MM-dd}'")
            : FormattableString.Invariant($"TIMESTAMP '{(DateTime)value:yyyy-MM-dd HH:mm:ss.FFFFFFF}'");
}

/// <summary>
/// Times and day intervals as INTERVAL DAY TO SECOND.
/// </summary>
public class OracleTimeSpanTypeMapping : OracleDbTypeMapping
{
    public OracleTimeSpanTypeMapping(string dbTypeName, DbType? dbType = null)
        : base(dbTypeName, typeof(TimeSpan), global::Oracle.ManagedDataAccess.Client.OracleDbType.IntervalDS, dbType)
    {
    }

    public override TypeMapping Clone(string dbTypeName, int? size)
        => new OracleTimeSpanTypeMapping(dbTypeName, DbType);

    /// <summary>
    /// 1.02:03:04 gives INTERVAL '1 02:03:04.0000000' DAY TO SECOND.
    /// </summary>
    protected override string GenerateNonNullSqlLiteral(object value)
    {
        var ts = (TimeSpan)value;
        // Days is written separately because hh holds only the hours within one day. For example,
        // 30 hours gives INTERVAL '1 06:00:00.0000000' DAY TO SECOND.
        return FormattableString.Invariant($"INTERVAL '{ts.Days} {ts:hh\\:mm\\:ss\\.fffffff}' DAY TO SECOND");
    }
}

/// <summary>
/// Oracle has no boolean column before 23; a bool is stored as the number 1 or 0.
/// </summary>
public class OracleBoolTypeMapping : OracleDbTypeMapping
{
    public OracleBoolTypeMapping(string dbTypeName, DbType? dbType = null)
        : base(dbTypeName, typeof(bool), global::Oracle.ManagedDataAccess.Client.OracleDbType.Int16, dbType)
    {
    }

    public override TypeMapping Clone(string dbTypeName, int? size)
        => new OracleBoolTypeMapping(dbTypeName, DbType);

    protected override void ConfigureParameter(DbParameter parameter, IAdoDbParameter adoDbParameter)
    {
        base.ConfigureParameter(parameter, adoDbParameter);
        // Only bool values are rewritten, so null and DBNull pass through unchanged. The value
        // becomes a short so that it matches the Int16 OracleDbType set by the base.
        if (parameter.Value is bool value)
        {
            parameter.Value = value ? (short)1 : (short)0;
        }
    }

    protected override string GenerateNonNullSqlLiteral(object value)
        => (bool)value ? "1" : "0";
}

/// <summary>
/// A cursor returned by a procedure or function (SYS_REFCURSOR); only output parameters use it.
/// </summary>
public class OracleCursorTypeMapping : OracleDbTypeMapping
{
    public OracleCursorTypeMapping(string dbTypeName)
        : base(dbTypeName, typeof(object), global::Oracle.ManagedDataAccess.Client.OracleDbType.RefCursor)
    {
    }

    public override TypeMapping Clone(string dbTypeName, int? size)
        => new OracleCursorTypeMapping(dbTypeName);
}

/// <summary>
/// Character columns; unicode ones bind as NVarchar2 and literals take the N prefix.
/// </summary>
public class OracleStringTypeMapping : OracleDbTypeMapping
{
    /// <summary>
    /// The size defaults to null here, unlike the 30 used by the base constructors, so strings get
    /// a size only when one is passed.
    /// </summary>
    public OracleStringTypeMapping(string dbTypeName, DbType? dbType = null, bool unicode = false, int? size = null)
        : base(dbTypeName, typeof(string),
            unicode ? global::Oracle.ManagedDataAccess.Client.OracleDbType.NVarchar2 : global::Oracle.ManagedDataAccess.Client.OracleDbType.Varchar2,
            dbType, unicode, size)
    {
    }

    public override TypeMapping Clone(string dbTypeName, int? size)
        => new OracleStringTypeMapping(dbTypeName, DbType, IsUnicode, size);

    protected override string GenerateNonNullSqlLiteral(object value)
        => (IsUnicode ? "N'" : "'") + Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture).Replace("'", "''") + "'";
}

/// <summary>
/// CLOB, NCLOB and LONG text columns, bound with their own OracleDbType.
/// </summary>
public class OracleClobTypeMapping : OracleDbTypeMapping
{
    public OracleClobTypeMapping(string dbTypeName, OracleDbType oracleDbType, DbType? dbType = null, bool unicode = false)
        : base(dbTypeName, typeof(string), oracleDbType, dbType, unicode)
    {
    }

    public override TypeMapping Clone(string dbTypeName, int? size)
        => new OracleClobTypeMapping(dbTypeName, OracleDbType.Value, DbType, IsUnicode);

    protected override string GenerateNonNullSqlLiteral(object value)
        => "'" + Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture).Replace("'", "''") + "'";
}

/// <summary>
/// Binary columns: BLOB binds as Blob, the others as Raw; literals are hex text.
/// </summary>
public class OracleByteArrayTypeMapping : OracleDbTypeMapping
{
    public OracleByteArrayTypeMapping(string dbTypeName, DbType? dbType = System.Data.DbType.Binary, int? size = null)
        : base(dbTypeName, typeof(byte[]),
            dbTypeName.Equals("blob", StringComparison.OrdinalIgnoreCase) ? global::Oracle.ManagedDataAccess.Client.OracleDbType.Blob : global::Oracle.ManagedDataAccess.Client.OracleDbType.Raw,
            dbType, false, size)
    {
    }

    public override TypeMapping Clone(string dbTypeName, int? size)
        => new OracleByteArrayTypeMapping(dbTypeName, DbType, size);

    protected override string GenerateNonNullSqlLiteral(object value)
        => "HEXTORAW('" + Convert.ToHexString((byte[])value) + "')";
}

/// <summary>
/// The mapping a CLR string gets: NVARCHAR2 when the options bind strings as national
/// characters, VARCHAR2 otherwise.
/// </summary>
public class InternalStringTypeMapping : OracleStringTypeMapping
{
    private readonly DataContextOptions _options;

    public InternalStringTypeMapping(DataContextOptions options)
        : base(options != null && options.NCharBind ? "nvarchar2" : "varchar2", null, options != null && options.NCharBind)
    {
        _options = options;
    }

    public override TypeMapping Clone(string dbTypeName, int? size)
        => new InternalStringTypeMapping(_options);
}
