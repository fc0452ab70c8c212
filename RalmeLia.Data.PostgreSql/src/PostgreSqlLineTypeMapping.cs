using NpgsqlTypes;

namespace RalmeLia.Data.PostgreSql;

/// <summary>
/// Maps the line type to NpgsqlLine.
/// </summary>
public class PostgreSqlLineTypeMapping() : PostgreSqlTypedLiteralTypeMapping("line", typeof(NpgsqlLine), NpgsqlDbType.Line);
