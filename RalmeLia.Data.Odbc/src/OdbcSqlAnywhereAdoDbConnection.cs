/*
 * Opens SQL Anywhere connections through OdbcConnection. Once a connection is open, it sets the
 * quoted_identifier option to match the DelimitIdentifier flag of the context options. The sync
 * and async option methods run the same single statement and differ only in how they execute it.
 */
using System.Data;
using System.Data.Common;
using System.Data.Odbc;
using System.Threading;
using System.Threading.Tasks;

namespace RalmeLia.Data.Odbc
{
	/// <summary>
	/// SqlAnywhere <see cref="AdoDbConnection"/> implementation.
	/// </summary> 
	public class OdbcSqlAnywhereAdoDbConnection : AdoDbConnection
	{

		/// <inheritdoc />
		public OdbcSqlAnywhereAdoDbConnection(string connectionString, IDataContextOptions options) : base(connectionString)
		{
			Options = options;
		}
		/// <inheritdoc />
		public OdbcSqlAnywhereAdoDbConnection(OdbcConnection sqlConnection, IDataContextOptions options) : base(sqlConnection)
		{
			Options = options;
		}
		/// <inheritdoc />
		protected override DbConnection CreateDbConnection()
		{
			return new OdbcConnection(ConnectionString);
		}

		/// <summary>
		/// Set by both constructors. Both option methods read it to choose on or off.
		/// </summary>
		private IDataContextOptions Options { get; set; }

		/// <summary>
		/// Execute Set File Options
		/// </summary>
		/// <returns></returns>
		///  <inheritdoc />
		protected override bool ExecuteDatabaseOption()
		{
			// A missing or closed connection is skipped and still reports true, so false only
			// comes from a failed statement.
			if (DbConnection != null && DbConnection.State == ConnectionState.Open)
			{
				var command = DbConnection.CreateCommand();

				if (Options.DelimitIdentifier)
				{
					command.CommandText = "set option quoted_identifier = 'on'";
				}
				else
				{
					command.CommandText = "set option quoted_identifier = 'off'";
				}

				try
				{

					command.ExecuteNonQuery();

				}
				catch
				{
					// Any error from the statement is swallowed and reported as false, and the
					// finally block still disposes the command.
					return false;
				}
				finally
				{
					command.Dispose();
				}

			}

			return true;

		}

		/// <summary>
		/// Execute set odbc database options.
		/// </summary>
		/// <param name="cancellationToken"></param>
		/// <returns></returns>
		protected override async Task<bool> ExecuteDatabaseOptionAsync(CancellationToken cancellationToken = default)
		{
			if (DbConnection != null && DbConnection.State == ConnectionState.Open)
			{
				var command = DbConnection.CreateCommand();

				if (Options.DelimitIdentifier)
				{
					command.CommandText = "set option quoted_identifier = 'on'";
				}
				else
				{
					command.CommandText = "set option quoted_identifier = 'off'";
				}

				try
				{

					// The token can cancel the statement, and the resulting exception is caught
					// below and reported as false like any other failure.
					await command.ExecuteNonQueryAsync(cancellationToken);

				}
				catch
				{
					return false;
				}
				finally
				{
					command.Dispose();
				}
			}
			return true;
		}

	}
}
