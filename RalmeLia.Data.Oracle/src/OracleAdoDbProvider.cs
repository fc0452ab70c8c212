/*
 * Supplies the Oracle-specific objects that the shared ADO provider builds when it runs a command:
 * result sets, data visitors and commands. The factory methods cast the generic command and reader
 * to Oracle managed-driver types, so objects from another driver throw InvalidCastException. The
 * context's options flow into the visitor and the type mapper, and its TrimSpaces setting flows
 * into the result set.
 */
using Oracle.ManagedDataAccess.Client;
using System.Collections.Generic;
using System.Data;

namespace RalmeLia.Data.Oracle;

internal class OracleAdoDbProvider : AdoDbProvider
{
    public OracleAdoDbProvider(DataContext dataContext) : base(dataContext)
    { 
    }
    
    /// <summary>
    /// Each call builds a fresh visitor, of the same kind CreateDataVisitor returns, and a fresh
    /// type mapper, then hands both to the result set.
    /// </summary>
    protected override IAdoDbResultSet<TModel> CreateResultSet<TModel>(IDbCommand command, IDataReader reader,
        IEnumerable<IAdoDbParameter> parameters)
    {
        var dataVisitor = new OracleAdoDbDataVisitor((OracleCommand)command, (OracleDataReader)reader, parameters, _dataContext.ContextOptions);
        var typeMapper = new OracleTypeMapper(_dataContext.ContextOptions);
        return new OracleAdoDbResultSet<TModel>(dataVisitor, typeMapper, _dataContext.ContextOptions.TrimSpaces);
    }

    protected override IAdoDbDataVisitor CreateDataVisitor(IDbCommand command, IDataReader reader,
        IEnumerable<IAdoDbParameter> parameters)
    {
        return new OracleAdoDbDataVisitor((OracleCommand)command, (OracleDataReader)reader, parameters, _dataContext.ContextOptions);
    }
    
    protected override IAdoDbCommand CreateAdoDbCommand(string sqlText, IEnumerable<IAdoDbParameter> parameters,
        CommandType commandType = CommandType.Text, bool addExceptionToTransaction = true)
    {
        // The argument order differs from this method's signature: addExceptionToTransaction is
        // passed before commandType.
        return new OracleAdoDbCommand(sqlText, parameters, addExceptionToTransaction, commandType);
    }
}
