using NpgsqlTypes;

namespace RalmeLia.Data.PostgreSql;

/// <summary>
/// Maps the path type to NpgsqlPath.
/// </summary>
public class PostgreSqlPathTypeMapping() : PostgreSqlTypedLiteralTypeMapping("path", typeof(NpgsqlPath), NpgsqlDbType.Path);
