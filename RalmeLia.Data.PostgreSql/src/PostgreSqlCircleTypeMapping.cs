using NpgsqlTypes;

namespace RalmeLia.Data.PostgreSql;

/// <summary>
/// Maps the circle type to NpgsqlCircle.
/// </summary>
public class PostgreSqlCircleTypeMapping() : PostgreSqlTypedLiteralTypeMapping("circle", typeof(NpgsqlCircle), NpgsqlDbType.Circle);
