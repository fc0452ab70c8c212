using NpgsqlTypes;

namespace RalmeLia.Data.PostgreSql;

/// <summary>
/// Maps the box type to NpgsqlBox.
/// </summary>
public class PostgreSqlBoxTypeMapping() : PostgreSqlTypedLiteralTypeMapping("box", typeof(NpgsqlBox), NpgsqlDbType.Box);
