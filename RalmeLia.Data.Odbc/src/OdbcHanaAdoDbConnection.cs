/*
 * Wraps an ODBC connection for HANA, built from a connection string, which CreateDbConnection
 * turns into a new OdbcConnection, or from an existing OdbcConnection; either way it keeps the
 * context options.
 */
using System.Data.Common;
using System.Data.Odbc;

namespace RalmeLia.Data.Odbc
{
    public class OdbcHanaAdoDbConnection : AdoDbConnection
    {
        public OdbcHanaAdoDbConnection(string connectionString, IDataContextOptions options) : base(connectionString)
        {
            Options = options;
        }

        public OdbcHanaAdoDbConnection(OdbcConnection sqlConnection, IDataContextOptions options) :
            base(sqlConnection)
        {
            Options = options;
        }

        protected override DbConnection CreateDbConnection()
        {
            return new OdbcConnection(ConnectionString);
        }

        IDataContextOptions Options { get; set; }
    }
}
