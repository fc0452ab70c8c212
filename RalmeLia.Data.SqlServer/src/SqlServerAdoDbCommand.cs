using Microsoft.Data.SqlClient;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

namespace RalmeLia.Data.SqlServer
{
    internal class SqlServerAdoDbCommand : AdoDbCommand
    {
        public SqlServerAdoDbCommand(string sqlText, IEnumerable<IAdoDbParameter> parameters, bool addExceptionToTransaction, CommandType commandType = CommandType.Text)
            : base(sqlText, parameters, addExceptionToTransaction, commandType)
        {
        }

        /// <summary>
        /// The statement is only compiled: SET NOEXEC ON keeps SQL Server from running it.
        /// </summary>
        protected override string BuildNoExecCommandText(DataContext context, string commandText)
        {
            // The closing SET NOEXEC OFF is needed because NOEXEC stays set for the session;
            // without it, later commands on the same connection would also only be compiled.
            return "SET NOEXEC ON; " + commandText + "; SET NOEXEC OFF;";
        }

        /// <summary>
        /// The server's error number, e.g. 208 for an unknown object.
        /// </summary>
        protected override int GetSqlDbCode(Exception innerException)
        {
            if (innerException is SqlException sqlException)
            {
                return sqlException.Number;
            }

            // -1 marks an exception that did not come from SQL Server, so there is no server error
            // number to report.
            return -1;
        }
    }

    public class SqlServerAdoDbConnection : AdoDbConnection
    {
        public SqlServerAdoDbConnection(string connectionString, IDataContextOptions options)
            : base(connectionString)
        {
        }

        public SqlServerAdoDbConnection(SqlConnection sqlConnection, IDataContextOptions options)
            : base(sqlConnection)
        {
        }

        protected override DbConnection CreateDbConnection()
        {
            // Each call builds a new, unopened connection from the stored connection string.
            return new SqlConnection(ConnectionString);
        }
    }

    internal class SqlServerSqlColumnSchemaProvider : SqlColumnSchemaProvider
    {
        public SqlServerSqlColumnSchemaProvider(DataContext dataContext)
            : base(dataContext)
        {
        }
    }
}
