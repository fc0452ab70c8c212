using NpgsqlTypes;

namespace RalmeLia.Data.PostgreSql;

/// <summary>
/// Maps the point type to NpgsqlPoint.
/// </summary>
public class PostgreSqlPointTypeMapping() : PostgreSqlTypedLiteralTypeMapping("point", typeof(NpgsqlPoint), NpgsqlDbType.Point);
