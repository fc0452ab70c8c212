/*
 * Request kinds are numbered implicitly from 0 (DataStore_Retrieve) to 13 (SqlPreview), so
 * inserting a member shifts every later number.
 */
namespace PowerServer.Core
{
    public enum DbRequestKind
    {
        DataStore_Retrieve,
        DataStore_Update,
        ESql_SelectOne,
        ESql_Command,
        ESql_Select,
        EStoreProcedure,
        DynamicSql_NonSelect,
        DynamicSql_Select,
        DynamicSqlFormat1,
        DynamicSqlFormat2,
        DynamicSqlFormat3,
        DynamicSqlFormat4,
        ECursor,
        SqlPreview
    }
}
