using NpgsqlTypes;

namespace RalmeLia.Data.PostgreSql;

/// <summary>
/// Maps the cidr type to NpgsqlCidr.
/// </summary>
public class PostgreSqlCidrTypeMapping() : PostgreSqlTypedLiteralTypeMapping("cidr", typeof(NpgsqlCidr), NpgsqlDbType.Cidr);
