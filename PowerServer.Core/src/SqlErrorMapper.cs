using System;
using System.Data.Common;
using RalmeLia.Data;

/// <summary>
/// The database's own error code of a failure, -1 when the failure did not come from the database.
/// </summary>
internal static class SqlErrorMapper
{
    public static int GetSqlDbCode(Exception exception)
    {
        for (var current = exception; current is not null; current = current.InnerException)
        {
            if (current is DbExecuteException executeException)
            {
                return executeException.SqlDbCode;
            }
            if (current is DbException dbException)
            {
                return dbException.ErrorCode;
            }
        }
        return -1;
    }

    public static int ToDbCode(DbExecuteException exception) => GetSqlDbCode(exception);
}
