using NpgsqlTypes;

namespace RalmeLia.Data.PostgreSql;

/// <summary>
/// Maps the tsquery type to NpgsqlTsQuery.
/// </summary>
public class PostgreSqlTsQueryTypeMapping() : PostgreSqlTypedLiteralTypeMapping("tsquery", typeof(NpgsqlTsQuery), NpgsqlDbType.TsQuery);
