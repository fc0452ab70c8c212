/*
 * Supplies the HANA-specific parts the base provider asks for: commands become
 * OdbcHanaAdoDbCommand, and readers are wrapped in an OdbcHanaAdoDbDataVisitor, either on their
 * own or inside a typed result set. Command and reader must be ODBC types, or the casts throw
 * InvalidCastException.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.Odbc;

namespace RalmeLia.Data.Odbc
{
    internal class OdbcHanaAdoDbProvider : AdoDbProvider
    {
        public OdbcHanaAdoDbProvider(DataContext dataContext) : base(dataContext)
        {
        }

        protected override IAdoDbResultSet<TModel> CreateResultSet<TModel>(IDbCommand command, IDataReader reader,
            IEnumerable<IAdoDbParameter> parameters)
        {
            var visitor = new OdbcHanaAdoDbDataVisitor((OdbcCommand)command, (OdbcDataReader)reader, parameters,
                _dataContext.ContextOptions);

            // A new type mapper is built for every result set instead of being taken from the SQL
            // provider.
            var typeMapper = new OdbcHanaTypeMapper(_dataContext.ContextOptions);

            return new OdbcHanaAdoDbResultSet<TModel>(visitor, typeMapper, _dataContext.ContextOptions.TrimSpaces);
        }

        protected override IAdoDbDataVisitor CreateDataVisitor(IDbCommand command, IDataReader reader,
            IEnumerable<IAdoDbParameter> parameters)
        {
            return new OdbcHanaAdoDbDataVisitor((OdbcCommand)command, (OdbcDataReader)reader, parameters,
                this._dataContext.ContextOptions);
        }

        protected override IAdoDbCommand CreateAdoDbCommand(string sqlText, IEnumerable<IAdoDbParameter> parameters,
            CommandType commandType = CommandType.Text, bool addExceptionToTransaction = true)
        {
            // The constructor takes addExceptionToTransaction before commandType, the reverse of
            // this method's order.
            return new OdbcHanaAdoDbCommand(sqlText, parameters, addExceptionToTransaction, commandType);
        }
    }
}
