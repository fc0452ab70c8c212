using IBM.Data.Db2;
using System;
using System.Data;
using System.Data.Common;

namespace RalmeLia.Data.Informix;

// Informix mappings: each binds its parameter with the Db2 driver type it was given.

public class InformixShortTypeMapping : ShortTypeMapping
{
    public InformixShortTypeMapping(string dbTypeName, DB2Type dbType, DbType? storeType = System.Data.DbType.Int16)
        : base(dbTypeName, storeType)
    {
        DB2Type = dbType;
    }

    /// <summary>
    /// The Db2 driver type the parameter is bound with.
    /// </summary>
    public DB2Type DB2Type { get; }

    public override TypeMapping Clone(string dbTypeName, int? size)
        => new InformixShortTypeMapping(dbTypeName, DB2Type, DbType);

    protected override void ConfigureParameter(DbParameter parameter, IAdoDbParameter adoDbParameter)
    {
        base.ConfigureParameter(parameter, adoDbParameter);
        if (parameter is DB2Parameter db2Parameter)
        {
            db2Parameter.DB2Type = DB2Type;
        }
    }
}

public class InformixIntTypeMapping : IntTypeMapping
{
    public InformixIntTypeMapping(string dbTypeName, DB2Type dbType, DbType? storeType = System.Data.DbType.Int32)
        : base(dbTypeName, storeType)
    {
        DB2Type = dbType;
    }

    /// <summary>
    /// The Db2 driver type the parameter is bound with.
    /// </summary>
    public DB2Type DB2Type { get; }

    public override TypeMapping Clone(string dbTypeName, int? size)
        => new InformixIntTypeMapping(dbTypeName, DB2Type, DbType);

    protected override void ConfigureParameter(DbParameter parameter, IAdoDbParameter adoDbParameter)
    {
        base.ConfigureParameter(parameter, adoDbParameter);
        if (parameter is DB2Parameter db2Parameter)
        {
            db2Parameter.DB2Type = DB2Type;
        }
    }
}

public class InformixLongTypeMapping : LongTypeMapping
{
    public InformixLongTypeMapping(string dbTypeName, DB2Type dbType, DbType? storeType = System.Data.DbType.Int64)
        : base(dbTypeName, storeType)
    {
        DB2Type = dbType;
    }

    /// <summary>
    /// The Db2 driver type the parameter is bound with.
    /// </summary>
    public DB2Type DB2Type { get; }

    public override TypeMapping Clone(string dbTypeName, int? size)
        => new InformixLongTypeMapping(dbTypeName, DB2Type, DbType);

    protected override void ConfigureParameter(DbParameter parameter, IAdoDbParameter adoDbParameter)
    {
        base.ConfigureParameter(parameter, adoDbParameter);
        if (parameter is DB2Parameter db2Parameter)
        {
            db2Parameter.DB2Type = DB2Type;
        }
    }
}

public class InformixDecimalTypeMapping : DecimalTypeMapping
{
    public InformixDecimalTypeMapping(string dbTypeName, DB2Type dbType, DbType? storeType = System.Data.DbType.Decimal)
        : base(dbTypeName, storeType)
    {
        DB2Type = dbType;
    }

    /// <summary>
    /// The Db2 driver type the parameter is bound with.
    /// </summary>
    public DB2Type DB2Type { get; }

    public override TypeMapping Clone(string dbTypeName, int? size)
        => new InformixDecimalTypeMapping(dbTypeName, DB2Type, DbType);

    protected override void ConfigureParameter(DbParameter parameter, IAdoDbParameter adoDbParameter)
    {
        base.ConfigureParameter(parameter, adoDbParameter);
        if (parameter is DB2Parameter db2Parameter)
        {
            db2Parameter.DB2Type = DB2Type;
        }
    }
}

public class InformixDoubleTypeMapping : DoubleTypeMapping
{
    public InformixDoubleTypeMapping(string dbTypeName, DB2Type dbType, DbType? storeType = System.Data.DbType.Double)
        : base(dbTypeName, storeType)
    {
        DB2Type = dbType;
    }

    /// <summary>
    /// The Db2 driver type the parameter is bound with.
    /// </summary>
    public DB2Type DB2Type { get; }

    public override TypeMapping Clone(string dbTypeName, int? size)
        => new InformixDoubleTypeMapping(dbTypeName, DB2Type, DbType);

    protected override void ConfigureParameter(DbParameter parameter, IAdoDbParameter adoDbParameter)
    {
        base.ConfigureParameter(parameter, adoDbParameter);
        if (parameter is DB2Parameter db2Parameter)
        {
            db2Parameter.DB2Type = DB2Type;
        }
    }
}

public class InformixFloatTypeMapping : FloatTypeMapping
{
    public InformixFloatTypeMapping(string dbTypeName, DB2Type dbType, DbType? storeType = System.Data.DbType.Single)
        : base(dbTypeName, storeType)
    {
        DB2Type = dbType;
    }

    /// <summary>
    /// The Db2 driver type the parameter is bound with.
    /// </summary>
    public DB2Type DB2Type { get; }

    public override TypeMapping Clone(string dbTypeName, int? size)
        => new InformixFloatTypeMapping(dbTypeName, DB2Type, DbType);

    protected override void ConfigureParameter(DbParameter parameter, IAdoDbParameter adoDbParameter)
    {
        base.ConfigureParameter(parameter, adoDbParameter);
        if (parameter is DB2Parameter db2Parameter)
        {
            db2Parameter.DB2Type = DB2Type;
        }
    }
}

public class InformixTimeSpanTypeMapping : TimeSpanTypeMapping
{
    public InformixTimeSpanTypeMapping(string dbTypeName, DB2Type dbType, DbType? storeType = System.Data.DbType.Time)
        : base(dbTypeName, storeType)
    {
        DB2Type = dbType;
    }

    /// <summary>
    /// The Db2 driver type the parameter is bound with.
    /// </summary>
    public DB2Type DB2Type { get; }

    public override TypeMapping Clone(string dbTypeName, int? size)
        => new InformixTimeSpanTypeMapping(dbTypeName, DB2Type, DbType);

    protected override void ConfigureParameter(DbParameter parameter, IAdoDbParameter adoDbParameter)
    {
        base.ConfigureParameter(parameter, adoDbParameter);
        if (parameter is DB2Parameter db2Parameter)
        {
            db2Parameter.DB2Type = DB2Type;
        }
    }

    /// <summary>
    /// Informix DATETIME HOUR TO SECOND literal: DATETIME(13:05:00) HOUR TO SECOND.
    /// </summary>
    protected override string GenerateNonNullSqlLiteral(object value)
        => FormattableString.Invariant($"DATETIME({(TimeSpan)value:hh\\:mm\\:ss}) HOUR TO SECOND");
}

public class InformixDateTimeTypeMapping : DateTimeTypeMapping
{
    public InformixDateTimeTypeMapping(string dbTypeName, DB2Type dbType, DbType? storeType = System.Data.DbType.DateTime)
        : base(dbTypeName, storeType)
    {
        DB2Type = dbType;
    }

    /// <summary>
    /// The Db2 driver type the parameter is bound with.
    /// </summary>
    public DB2Type DB2Type { get; }

    public override TypeMapping Clone(string dbTypeName, int? size)
        => new InformixDateTimeTypeMapping(dbTypeName, DB2Type, DbType);

    protected override void ConfigureParameter(DbParameter parameter, IAdoDbParameter adoDbParameter)
    {
        base.ConfigureParameter(parameter, adoDbParameter);
        if (parameter is DB2Parameter db2Parameter)
        {
            db2Parameter.DB2Type = DB2Type;
        }
    }

    /// <summary>
    /// DATE values as MDY-free ISO text cast by the server: DATE('2024-01-31'); others as
    /// DATETIME(2024-01-31 13:05:00.00000) YEAR TO FRACTION(5).
    /// </summary>
    protected override string GenerateNonNullSqlLiteral(object value)
        => DbType == System.Data.DbType.Date
            ? FormattableString.Invariant($"DATE('{(DateTime)value:yyyy-MM-dd}')")
            : FormattableString.Invariant($"DATETIME({(DateTime)value:yyyy-MM-dd HH:mm:ss.fffff}) YEAR TO FRACTION(5)");
}

public class InformixByteArrayTypeMapping : ByteArrayTypeMapping
{
    public InformixByteArrayTypeMapping(string dbTypeName, DB2Type dbType, DbType? storeType = System.Data.DbType.Binary, int? size = null)
        : base(dbTypeName, storeType, size)
    {
        DB2Type = dbType;
    }

    /// <summary>
    /// The Db2 driver type the parameter is bound with.
    /// </summary>
    public DB2Type DB2Type { get; }

    public override TypeMapping Clone(string dbTypeName, int? size)
        => new InformixByteArrayTypeMapping(dbTypeName, DB2Type, DbType, size);

    protected override void ConfigureParameter(DbParameter parameter, IAdoDbParameter adoDbParameter)
    {
        base.ConfigureParameter(parameter, adoDbParameter);
        if (parameter is DB2Parameter db2Parameter)
        {
            db2Parameter.DB2Type = DB2Type;
        }
    }
}

public class InformixStringTypeMapping : StringTypeMapping
{
    /// <summary>
    /// Without a driver type, national strings bind as NVarChar and others as VarChar.
    /// </summary>
    public InformixStringTypeMapping(string dbTypeName, DB2Type? dbType = null, bool hasNationalCharacterSet = false, int? size = null)
        : base(dbTypeName, hasNationalCharacterSet ? System.Data.DbType.String : System.Data.DbType.AnsiString, hasNationalCharacterSet, size)
    {
        DB2Type = dbType ?? (hasNationalCharacterSet ? DB2Type.NVarChar : DB2Type.VarChar);
    }

    /// <summary>
    /// The Db2 driver type the parameter is bound with.
    /// </summary>
    public DB2Type DB2Type { get; }

    public override TypeMapping Clone(string dbTypeName, int? size)
        => new InformixStringTypeMapping(dbTypeName, DB2Type, IsUnicode, size);

    protected override void ConfigureParameter(DbParameter parameter, IAdoDbParameter adoDbParameter)
    {
        base.ConfigureParameter(parameter, adoDbParameter);
        if (parameter is DB2Parameter db2Parameter)
        {
            db2Parameter.DB2Type = DB2Type;
        }
    }
}

/// <summary>
/// Informix BOOLEAN; literals are 't' and 'f'.
/// </summary>
public class InformixBoolTypeMapping : BoolTypeMapping
{
    public InformixBoolTypeMapping()
        : this("boolean")
    {
    }

    private InformixBoolTypeMapping(string dbTypeName)
        : base(dbTypeName, System.Data.DbType.Boolean)
    {
    }

    public override TypeMapping Clone(string dbTypeName, int? size)
        => new InformixBoolTypeMapping(dbTypeName);

    protected override string GenerateNonNullSqlLiteral(object value)
        => (bool)value ? "'t'" : "'f'";
}
