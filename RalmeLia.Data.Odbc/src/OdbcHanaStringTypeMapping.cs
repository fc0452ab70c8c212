/*
 * String mapping for HANA over ODBC. The constructor derives a size cap of 4000 for Unicode and
 * 8000 for ANSI. Output and InputOutput parameters get that full cap so returned text fits. Input
 * parameters get the value's length when it is below the cap, otherwise -1. A clone keeps the
 * DbType and Unicode flag.
 */
using System;
using System.Data;
using System.Data.Common;

namespace RalmeLia.Data.Odbc;

public class OdbcHanaStringTypeMapping : OdbcStringTypeMapping, IOdbcHanaTypeMapping
{
    public OdbcHanaStringTypeMapping(
      string dbTypeName,
      DbType? dbType,
      bool unicode = false,
      int? size = null)
      : base(dbTypeName, dbType, unicode, size)
    {
        _maxSpecificSize = CalculateSize(unicode, size);
    }

    public override TypeMapping Clone(string dbTypeName, int? size)
        => new OdbcHanaStringTypeMapping(dbTypeName, DbType, IsUnicode, size);

    protected override void ConfigureParameter(DbParameter parameter, IAdoDbParameter adoDbParameter)
    {
        var parameterValue = parameter.Value;
        var val = parameterValue as string;
        int? valueSize = val != null ? val.Length : (parameterValue as byte[])?.Length;

        if (parameter.Direction is ParameterDirection.Output or ParameterDirection.InputOutput)
        {
            parameter.Size = _maxSpecificSize;
        }
        else
        {
            // With a cap of 4000, a 12-character string gives 12, a 4000-character string gives
            // -1, and null gives -1. A value of another type leaves valueSize null, which also
            // gives -1.
            parameter.Size = parameterValue is null or DBNull ? -1 : valueSize < _maxSpecificSize ? valueSize.Value : -1;
        }
    }

    /// <summary>
    /// Unicode: null or 4000 and above become 4000. ANSI: null or 8000 and above become 8000.
    /// Smaller sizes are kept, so a Unicode size of 20 stays 20.
    /// </summary>
    private static int CalculateSize(bool unicode, int? size)
      => unicode ? size is null or >= 4000 ? 4000 : size.Value : size is null or >= 8000 ? 8000 : size.Value;

    /// <summary>
    /// Uses parameter.Size as it is when called; -1 or 0 gives "(1)". A name that already has a
    /// size, as a clone for "nvarchar(20)" has, is kept as it is.
    /// </summary>
    public string ReBuildDbTypeName(DbParameter parameter) => DbTypeName.Contains('(') ? DbTypeName
        : parameter.Size > 0 ? DbTypeName + "(" + parameter.Size + ")" : DbTypeName + "(1)";
}
