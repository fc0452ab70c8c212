using MySql.Data.MySqlClient;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

namespace RalmeLia.Data.MySql
{
    /// <summary>
    /// Builds the MySQL result sets, data visitors and commands that the shared ADO base asks for.
    /// </summary>
    internal class MySqlAdoDbProvider : AdoDbProvider
    {
        public MySqlAdoDbProvider(DataContext dataContext)
            : base(dataContext)
        {
        }

        protected override IAdoDbResultSet<TModel> CreateResultSet<TModel>(IDbCommand command, IDataReader reader, IEnumerable<IAdoDbParameter> parameters)
        {
            // The command and reader are cast to their MySql.Data types, so objects from another
            // provider throw InvalidCastException here.
            return new MySqlAdoDbResultSet<TModel>(
                new MySqlAdoDbDataVisitor((MySqlCommand)command, (MySqlDataReader)reader, parameters, _dataContext.ContextOptions),
                new MySqlTypeMapper(_dataContext.ContextOptions),
                _dataContext.ContextOptions.TrimSpaces);
        }

        protected override IAdoDbDataVisitor CreateDataVisitor(IDbCommand command, IDataReader reader, IEnumerable<IAdoDbParameter> parameters)
        {
            return new MySqlAdoDbDataVisitor((MySqlCommand)command, (MySqlDataReader)reader, parameters, _dataContext.ContextOptions);
        }

        protected override IAdoDbCommand CreateAdoDbCommand(string sqlText, IEnumerable<IAdoDbParameter> parameters, CommandType commandType = CommandType.Text, bool addExceptionToTransaction = true)
        {
            return new MySqlAdoDbCommand(sqlText, parameters, addExceptionToTransaction, commandType);
        }
    }

    internal class MySqlAdoDbProviderFactory : IAdoDbProviderFactory
    {
        private readonly MySqlAdoDbProvider _adoDbProvider;

        public MySqlAdoDbProviderFactory(DataContext dataContext)
        {
            // The provider is created once per factory, and every GetAdoDbProvider call returns
            // that same instance.
            _adoDbProvider = new MySqlAdoDbProvider(dataContext);
        }

        public IAdoDbProvider GetAdoDbProvider()
        {
            return _adoDbProvider;
        }
    }

    public class MySqlAdoDbDataVisitor : AdoDbDataVisitor
    {
        public MySqlAdoDbDataVisitor(MySqlCommand command, MySqlDataReader reader, IEnumerable<IAdoDbParameter> parameters, IDataContextOptions contextOptions)
            : base(command, reader, parameters, contextOptions)
        {
        }
    }

    internal class MySqlAdoDbResultSet<TModel> : AdoDbResultSet<TModel>
    {
        public MySqlAdoDbResultSet(MySqlAdoDbDataVisitor dataVisitor, MySqlTypeMapper typeMapper, bool trimSpaces)
           : base(dataVisitor, typeMapper, trimSpaces)
        {
        }
    }

    internal class MySqlAdoDbSqlProvider : AdoDbSqlProvider
    {
        public MySqlAdoDbSqlProvider(IDataContextOptions options)
            : this(new MySqlGenerationHelper(options), new MySqlTypeMapper(options))
        {
        }

        private MySqlAdoDbSqlProvider(MySqlGenerationHelper sqlGenerationHelper, ITypeMapper typeMapper)
            : base(sqlGenerationHelper, new MySqlUpdateSqlGenerator(sqlGenerationHelper), typeMapper)
        {
            SqlStatementFactory = new MySqlStatementFactory(SqlGenerationHelper, TypeMapper);
        }

        public override ISqlStatementFactory SqlStatementFactory { get; }
    }

    internal class MySqlAdoDbCommand : AdoDbCommand
    {
        public MySqlAdoDbCommand(string sqlText, IEnumerable<IAdoDbParameter> parameters, bool addExceptionToTransaction, CommandType commandType = CommandType.Text)
            : base(sqlText, parameters, addExceptionToTransaction, commandType)
        {
        }

        protected override string BuildNoExecCommandText(DataContext context, string commandText)
        {
            // "select 1" becomes "explain select 1", so the server describes the statement without
            // executing it.
            return "explain " + commandText;
        }

        /// <summary>
        /// The server's error number, e.g. 1146 for a missing table.
        /// </summary>
        protected override int GetSqlDbCode(Exception innerException)
        {
            // A null exception or one that is not a MySqlException fails this pattern match and
            // gives -1.
            if (innerException is MySqlException mySqlException)
            {
                return mySqlException.Number;
            }

            return -1;
        }
    }

    public class MySqlAdoDbConnection : AdoDbConnection
    {
        public MySqlAdoDbConnection(string connectionString)
            : base(connectionString)
        {
        }

        public MySqlAdoDbConnection(MySqlConnection sqlConnection)
            : base(sqlConnection)
        {
        }

        protected override DbConnection CreateDbConnection()
        {
            // Each call returns a new connection built from the stored connection string.
            return new MySqlConnection(ConnectionString);
        }
    }
}
