using System.Collections.Generic;
using System.Reflection;
using PowerServer.Core;

internal abstract partial class BaseResult
{
    /// <summary>
    /// Keeps the SQL id, statement and model a request named, for the log and the payload. The
    /// request's own Content is read: the nearest class declaring one, since it hides its base's.
    /// </summary>
    private void SetRequestInfo(RequestMainDataBase reqData)
    {
        var type = reqData.GetType();
        while (type.GetProperty("Content", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly) is null && type.BaseType is not null)
        {
            type = type.BaseType;
        }
        if (type.GetProperty("Content", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)?.GetValue(reqData) is RequestSqlOperation operation)
        {
            SqlId = operation.SqlId;
            SqlStatement = operation.DynamicSql;
            ModuleOrModelName = operation.ModuleOrModelName;
        }
    }

    public string GetSqlId() => SqlId;

    public string GetSqlStatement() => SqlStatement;

    public string GetModuleOrModelName() => ModuleOrModelName;

    /// <summary>
    /// The header of the reply: version, type, the session's code and message, then the SQL code,
    /// database code, error text and row count.
    /// </summary>
    protected virtual IList<object> GetObjects()
    {
        return new List<object>
        {
            Version,
            Type,
            Session?.ErrCode,
            Session?.ErrMsg,
            Transaction?.SQLCode,
            Transaction?.SQLDBCode,
            Transaction?.SQLErrText,
            Transaction?.SQLNRows
        };
    }

    protected virtual object GetHead() => Content;
}
