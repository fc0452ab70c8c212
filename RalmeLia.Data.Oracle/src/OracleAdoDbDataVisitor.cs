using System.Data.Common;
using System.Data;
using System.Collections.Generic;
using System.Threading.Tasks;
using Oracle.ManagedDataAccess.Client;
using Oracle.ManagedDataAccess.Types;

namespace RalmeLia.Data.Oracle;

/// <summary>
/// Reads Oracle results and, on disposal, copies output parameter values from provider types back
/// into the caller's parameters.
/// </summary>
public class OracleAdoDbDataVisitor : AdoDbDataVisitor
{
    public OracleAdoDbDataVisitor(OracleCommand oracleCommand, OracleDataReader oracleDataReader, IEnumerable<IAdoDbParameter> parameters, IDataContextOptions contextOptions) : base(oracleCommand, oracleDataReader, parameters, contextOptions)
    {
    }

    public override void Dispose()
    {
        // The flag makes repeated Dispose or DisposeAsync calls a no-op, so output values are
        // copied at most once.
        if (_isDisposed)
            return;

        _isDisposed = true;

        if (_reader != null)
        {
            if (!_reader.IsClosed)
            {
                // Output parameter values are only available after the reader is closed, so they
                // are copied after Close.
                _reader.Close();
            }
            // We need to set value for output parameter
            // in order to get propest value for output
            // parameter such as Out CLR boolean type.
            SetValueForOutputParameters();
            _reader.Dispose();
        }
        if (_command != null && _command.Connection!.State != ConnectionState.Closed)
        {
            //NOTE:
            // We try to cancel command execution resulting
            // an exception when command is completed.
            // In executing a command within a transaction will
            // get lock. In order to make sure that we unlock it
            // we need to cancel a command explicitly.

            _command.Cancel();

            _command.Dispose();
        }
    }

    public override async Task DisposeAsync()
    {
        if (_isDisposed)
            return;

        _isDisposed = true;

        if (_reader != null)
        {
            if (!_reader.IsClosed)
            {
                await _reader.CloseAsync();
            }
            // We need to set value for output parameter
            // in order to get propest value for output
            // parameter such as Out CLR boolean type.
            SetValueForOutputParameters();
            await _reader.DisposeAsync();
        }
        if (_command != null && _command.Connection!.State != ConnectionState.Closed)
        {
            //NOTE:
            // We try to cancel command execution resulting
            // an exception when command is completed.
            // In executing a command within a transaction will
            // get lock. In order to make sure that we unlock it
            // we need to cancel a command explicitly.

            _command.Cancel();

            await _command.DisposeAsync();
        }
    }

    protected override void SetValueForOutputParameters()
    {
        // Nothing is copied when there are no output parameters or the command has no bound
        // parameters.
        if (_outputParameters.Count < 1 || _command == null ||
            _command.Parameters.Count < 1)
            return;

        foreach (var parameter in _outputParameters)
        {
            // Cursor outputs are skipped because they are read as result sets, not as values.
            if (parameter.ClrType != null && parameter.ClrType == typeof(ICursor)) continue;

            // The name is tried as given and then without its identifier prefix, matching
            // bind-by-name parameters that were stripped.
            DbParameter? dbParameter = FindDbParamter(parameter.ParameterName);

            if (dbParameter != null)
            {
                try
                {
                    // Provider types are unwrapped to plain .NET values; a provider null makes the
                    // Value getter throw, which the empty catch absorbs, leaving the caller's
                    // value unchanged.
                    if (dbParameter.Value is OracleString os) // OracleDbType.Varchar2
                    {
                        var str = os.Value;
                        // Trailing spaces are trimmed only when TrimSpaces is on and the string is
                        // non-null and not blank.
                        if (this.ContextOptions.TrimSpaces && !os.IsNull && !string.IsNullOrWhiteSpace(str))
                            str = str.TrimEnd();
                        ((AdoDbParameter)parameter).Value = str;
                    }
                    else if (dbParameter.Value is OracleDate od)   // OracleDbType.Date
                    {
                        ((AdoDbParameter)parameter).Value = od.Value;
                    }
                    else if (dbParameter.Value is OracleDecimal odm)   // OracleDbType.Decimal
                    {
                        ((AdoDbParameter)parameter).Value = odm.Value;
                    }
                    else if (dbParameter.Value is OracleTimeStamp ots) // OracleDbType.TimeStamp
                    {
                        ((AdoDbParameter)parameter).Value = ots.Value;
                    }
                    else if (dbParameter.Value is OracleTimeStampLTZ otsl) // OracleDbType.TimeStampLTZ
                    {
                        ((AdoDbParameter)parameter).Value = otsl.Value;
                    }
                    else if (dbParameter.Value is OracleTimeStampTZ otstz) // OracleDbType.TimeStampTZ
                    {
                        ((AdoDbParameter)parameter).Value = otstz.Value;
                    }
                    else if (dbParameter.Value is OracleBoolean ob)   // OracleDbType.Byte
                    {
                        ((AdoDbParameter)parameter).Value = ob.Value;
                    }
                    else if (dbParameter.Value is OracleBinary obin) // OracleDbType.RAW
                    {
                        ((AdoDbParameter)parameter).Value = obin.Value;
                    }
                    else if (dbParameter.Value is OracleIntervalDS ordst) // OracleDbType.IntervalDS
                    {
                        ((AdoDbParameter)parameter).Value = ordst.Value;
                    }
                    else if (dbParameter.Value is OracleIntervalYM ordymi) // OracleDbType.IntervalYM
                    {
                        ((AdoDbParameter)parameter).Value = ordymi.Value;
                    }
                    else if (dbParameter.Value is OracleBlob orclB) // OracleDbType.Blob
                    {
                        ((AdoDbParameter)parameter).Value = orclB.Value;
                    }
                    else if (dbParameter.Value is OracleClob orclC) // OracleDbType.Clob or NClob
                    {
                        ((AdoDbParameter)parameter).Value = orclC.Value;
                    }
                    else if (dbParameter.Value is OracleBFile orclBFile) // OracleDbType.BFile
                    {
                        ((AdoDbParameter)parameter).Value = orclBFile.Value;
                    }
                    else
                    {
                        ((AdoDbParameter)parameter).Value = base.GetOutputValue(dbParameter, parameter.ClrType!);
                    }
                }
                catch
                {
                }
            }
        }
    }

    private DbParameter? FindDbParamter(string parameterName)
    {
        // Contains is checked first because the indexer throws for an unknown name.
        if (_command!.Parameters.Contains(parameterName))
            return _command.Parameters[parameterName];

        if (!string.IsNullOrWhiteSpace(parameterName))
        {
            if (parameterName.StartsWith(OracleSqlGenerationHelper.PARAMETERIDENTIFIER.ToString()))
            {
                var name = parameterName.TrimStart(OracleSqlGenerationHelper.PARAMETERIDENTIFIER);
                if (_command.Parameters.Contains(name))
                    return _command.Parameters[name];
            }
        }
        return null;
    }
}
