// A stand-in for SQL Server, for the tests on this machine: it listens on 127.0.0.1 (port in
// appsettings.json), answers the TDS requests of Microsoft.Data.SqlClient with Encrypt=False and
// hands every statement to the PostgreSQL database named in appsettings.json.
using System.Net;
using System.Net.Sockets;
using System.Text.Json;
using Npgsql;
using SqlServerStandIn;

var settings = JsonDocument.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "appsettings.json"))).RootElement;
int port = settings.GetProperty("Port").GetInt32();
string postgreSql = settings.GetProperty("PostgreSql").GetString();

// SQL Server's default schema, dbo, is the first schema of the search path: tables made through the
// stand-in stay apart from those of the tests that use PostgreSQL directly.
using (var connection = new NpgsqlConnection(postgreSql))
{
    connection.Open();
    string schema = new NpgsqlConnectionStringBuilder(postgreSql).SearchPath?.Split(',')[0].Trim();
    if (!string.IsNullOrEmpty(schema))
    {
        new NpgsqlCommand($"CREATE SCHEMA IF NOT EXISTS \"{schema}\"", connection).ExecuteNonQuery();
    }
}

var listener = new TcpListener(IPAddress.Loopback, port);
listener.Start();
Console.WriteLine($"SQL Server stand-in on 127.0.0.1:{port}, statements run on PostgreSQL");
int processId = 50;
while (true)
{
    var client = await listener.AcceptTcpClientAsync();
    var session = new TdsSession(client, postgreSql, (ushort)Interlocked.Increment(ref processId));
    _ = Task.Run(session.Run);
}
