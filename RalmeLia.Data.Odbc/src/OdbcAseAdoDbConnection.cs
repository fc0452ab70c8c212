/*
 * Wraps an OdbcConnection for ASE and applies the quoted_identifier session option from the
 * context options. The connection is either created from the connection string by
 * CreateDbConnection or passed in already built. The options object given to either constructor is
 * kept for later use. ExecuteDatabaseOption and its async twin behave the same way: when the
 * connection exists and is open, they send set quoted_identifier on if DelimitIdentifier is set,
 * and off otherwise.
 */
using System;

using System.Data.Common;

using System.Data.Odbc;
using System.Threading;

using System.Threading.Tasks;

namespace RalmeLia.Data.Odbc
{
    public class OdbcAseAdoDbConnection : AdoDbConnection
    {
        public OdbcAseAdoDbConnection(string connectionString, IDataContextOptions options)
            : base(connectionString)
        {
            Options = options;
        }

        public OdbcAseAdoDbConnection(OdbcConnection sqlConnection, IDataContextOptions options)
            : base(sqlConnection)
        {
            Options = options;
        }
        protected override DbConnection CreateDbConnection()
        {
            return new OdbcConnection(ConnectionString);
        }

        /// <summary>
        /// Private, set only by the constructors, and read each time an option command is built.
        /// </summary>
        IDataContextOptions Options { get; set; }

        /// <summary>
        /// Returns false only when the set command throws. A missing or closed connection sends
        /// nothing and still returns true, so the option takes effect only if this runs after the
        /// connection is open.
        /// </summary>
        protected override bool ExecuteDatabaseOption()
        {
            if (DbConnection != null && DbConnection.State == System.Data.ConnectionState.Open)
            {
                using (DbCommand? command = this.DbConnection.CreateCommand())
                {
                    if (Options.DelimitIdentifier)
                    {
                        command!.CommandText = "set quoted_identifier on";
                    }
                    else
                    {
                        command!.CommandText = "set quoted_identifier off";
                    }
                    try
                    {
                        command!.ExecuteNonQuery();
                    }
                    catch
                    {
                        return false;
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// Follows the same rules as ExecuteDatabaseOption. A cancellation raised by the awaited
        /// call is also caught by the bare catch and reported as false.
        /// </summary>
        protected override async Task<bool> ExecuteDatabaseOptionAsync(CancellationToken cancellationToken = default)
        {
            if (DbConnection != null && DbConnection.State == System.Data.ConnectionState.Open)
            {
                using (DbCommand? command = this.DbConnection.CreateCommand())
                {
                    if (Options.DelimitIdentifier)
                    {
                        command!.CommandText = "set quoted_identifier on";
                    }
                    else
                    {
                        command!.CommandText = "set quoted_identifier off";
                    }
                    try
                    {
                        await command!.ExecuteNonQueryAsync(cancellationToken);
                    }
                    catch
                    {
                        return false;
                    }
                }
            }
            return true;
        }
    }
}
