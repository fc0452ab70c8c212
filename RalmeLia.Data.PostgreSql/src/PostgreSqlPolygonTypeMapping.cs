using NpgsqlTypes;

namespace RalmeLia.Data.PostgreSql;

/// <summary>
/// Maps the polygon type to NpgsqlPolygon.
/// </summary>
public class PostgreSqlPolygonTypeMapping() : PostgreSqlTypedLiteralTypeMapping("polygon", typeof(NpgsqlPolygon), NpgsqlDbType.Polygon);
