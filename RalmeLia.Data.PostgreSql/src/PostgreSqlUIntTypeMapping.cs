using NpgsqlTypes;

namespace RalmeLia.Data.PostgreSql;

// Maps unsigned integer types (xid, oid, cid, regtype, lo)
public class PostgreSqlUIntTypeMapping(string storeType, NpgsqlDbType npgsqlDbType) : PostgreSqlTypeMapping(storeType, typeof(uint), npgsqlDbType)
{
  /// <summary>
  /// Size is ignored and the stored NpgsqlDbType is kept, so a clone keeps the wire type with a new
  /// name.
  /// </summary>
  public override TypeMapping Clone(string dbTypeName, int? size)
  {
    return new PostgreSqlUIntTypeMapping(dbTypeName, NpgsqlDbType);
  }
}
