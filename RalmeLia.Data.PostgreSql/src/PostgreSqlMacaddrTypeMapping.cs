using NpgsqlTypes;

namespace RalmeLia.Data.PostgreSql;

/// <summary>
/// Maps the macaddr type to System.Net.NetworkInformation.PhysicalAddress.
/// </summary>
public class PostgreSqlMacaddrTypeMapping() : PostgreSqlTypedLiteralTypeMapping("macaddr", typeof(System.Net.NetworkInformation.PhysicalAddress), NpgsqlDbType.MacAddr);
