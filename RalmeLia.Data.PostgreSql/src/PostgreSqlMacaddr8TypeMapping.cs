using NpgsqlTypes;

namespace RalmeLia.Data.PostgreSql;

/// <summary>
/// Maps the macaddr8 type to System.Net.NetworkInformation.PhysicalAddress.
/// </summary>
public class PostgreSqlMacaddr8TypeMapping() : PostgreSqlTypedLiteralTypeMapping("macaddr8", typeof(System.Net.NetworkInformation.PhysicalAddress), NpgsqlDbType.MacAddr8);
