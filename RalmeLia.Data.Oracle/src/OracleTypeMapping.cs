using System.Data;
using System.Data.Common;

using Oracle.ManagedDataAccess.Client;
namespace RalmeLia.Data.Oracle;

/// <summary>
/// Oracle Type Mapping. This is the base type mapping class for all Oracle type mapping. 
/// </summary>
public abstract class OracleTypeMapping : TypeMapping
{
    /// <summary>
    /// Create a new instance of OracleTypeMapping.
    /// </summary>
    /// <param name="dbTypeName">Database type.</param>
    /// <param name="clrType">Common language runtime type.</param>
    /// <param name="dbType">Database type.</param>
    /// <param name="unicode">Whether support unicode or not.</param>
    /// <param name="size">Type size</param>
    public OracleTypeMapping(string dbTypeName, Type clrType, DbType? dbType = null, bool unicode = false, int? size = 30)
     : base(dbTypeName, clrType, dbType, unicode, size)
    {
    }

    /// <summary>
    /// Strips every leading identifier character, not just one; blank or null names are returned
    /// unchanged.
    /// </summary>
    internal static string RemoveParameterIdentifier(string parameterName)
    {
        if (!string.IsNullOrWhiteSpace(parameterName))
        {
            if (parameterName.StartsWith(OracleSqlGenerationHelper.PARAMETERIDENTIFIER.ToString()))
                return parameterName.TrimStart(OracleSqlGenerationHelper.PARAMETERIDENTIFIER);
        }
        return parameterName;
    }

    /// <inheritdoc/>
    public override DbParameter CreateParameter(DbCommand command, IAdoDbParameter adoDbParameter)
    {
        var param = base.CreateParameter(command, adoDbParameter);
        // With bind-by-name stored procedures the provider matches names without the identifier
        // prefix, so it is removed here; positional binding keeps the name as given.
        if (command.CommandType == System.Data.CommandType.StoredProcedure &&
            ((OracleCommand)command).BindByName)
        {
            param.ParameterName = RemoveParameterIdentifier(param.ParameterName);
        }
        return param;
    }

    protected override void ConfigureParameter(DbParameter parameter, IAdoDbParameter adoDbParameter)
    {
        base.ConfigureParameter(parameter, adoDbParameter);

        // Any array CLR type other than byte[] is sent as a PL/SQL associative array.
        if (adoDbParameter.ClrType != null && adoDbParameter.ClrType.IsArray && adoDbParameter.ClrType != typeof(byte[]))
        {
            ((OracleParameter)parameter).CollectionType = OracleCollectionType.PLSQLAssociativeArray;
            // Output arrays need Size set to the element count the caller allows back; input
            // arrays take their size from the value.
            if (adoDbParameter.Direction == ParameterDirection.Output)
            {
                if (adoDbParameter is AdoDbParameter adoDbParam)
                    parameter.Size = adoDbParam.Size;
            }
        }
    }
}
