using NpgsqlTypes;

namespace RalmeLia.Data.PostgreSql;

/// <summary>
/// Maps the tid type to NpgsqlTid.
/// </summary>
public class PostgreSqlTidTypeMapping() : PostgreSqlTypedLiteralTypeMapping("tid", typeof(NpgsqlTid), NpgsqlDbType.Tid);
