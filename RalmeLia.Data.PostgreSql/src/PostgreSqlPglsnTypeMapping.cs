using NpgsqlTypes;

namespace RalmeLia.Data.PostgreSql;

/// <summary>
/// Maps the pg_lsn type to NpgsqlLogSequenceNumber.
/// </summary>
public class PostgreSqlPglsnTypeMapping() : PostgreSqlTypedLiteralTypeMapping("pg_lsn", typeof(NpgsqlLogSequenceNumber), NpgsqlDbType.PgLsn);
