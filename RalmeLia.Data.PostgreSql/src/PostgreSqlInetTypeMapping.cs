using NpgsqlTypes;

namespace RalmeLia.Data.PostgreSql;

/// <summary>
/// Maps the inet type to System.Net.IPAddress.
/// </summary>
public class PostgreSqlInetTypeMapping() : PostgreSqlTypedLiteralTypeMapping("inet", typeof(System.Net.IPAddress), NpgsqlDbType.Inet);
