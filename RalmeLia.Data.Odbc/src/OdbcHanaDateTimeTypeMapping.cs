/*
 * Date and time mapping for HANA over ODBC. Literals are quoted in year-month-day
 * hour:minute:second form, and a mapping built with DbType.Date also sets the ODBC type after the
 * base configuration.
 */
using System.Data;
using System.Data.Common;
using System.Data.Odbc;

namespace RalmeLia.Data.Odbc;

internal class OdbcHanaDateTimeTypeMapping : DateTimeTypeMapping
{
    private const string DateTimeFormatConst = @"{0:yyyy-MM-dd HH:mm:ss}";

    public OdbcHanaDateTimeTypeMapping(string dbTypeName, DbType? dbType = null)
        : base(dbTypeName, dbType)
    {
    }

    /// <inheritdoc />
    protected override void ConfigureParameter(DbParameter parameter, IAdoDbParameter adoDbParameter)
    {
        base.ConfigureParameter(parameter, adoDbParameter);
        // The explicit cast throws InvalidCastException when a Date mapping receives a parameter
        // that is not an OdbcParameter.
        if (DbType == DbType.Date)
        {
            ((OdbcParameter)parameter).OdbcType = OdbcType.Date;
        }
    }

    /// <summary>
    /// Fractional seconds and offsets are dropped from literals.
    /// </summary>
    protected override string SqlLiteralFormatString => "'" + DateTimeFormatConst + "'";

    /// <summary>
    /// Size is ignored because this mapping's constructor takes none.
    /// </summary>
    public override TypeMapping Clone(string dbTypeName, int? size)
        => new OdbcHanaDateTimeTypeMapping(dbTypeName, DbType);
}
