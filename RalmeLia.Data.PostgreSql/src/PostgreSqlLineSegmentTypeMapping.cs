using NpgsqlTypes;

namespace RalmeLia.Data.PostgreSql;

/// <summary>
/// Maps the lseg type to NpgsqlLSeg.
/// </summary>
public class PostgreSqlLineSegmentTypeMapping() : PostgreSqlTypedLiteralTypeMapping("lseg", typeof(NpgsqlLSeg), NpgsqlDbType.LSeg);
