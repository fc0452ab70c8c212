using System;
using System.Collections.Generic;
using System.Text.Json;
using PowerServer.Core;

/// <summary>
/// Splits a merged request into the requests it carries, each as the request type its type code
/// names, with the merged request's application, version, session and namespace.
/// </summary>
internal static class MergeRequestSplitter
{
    private static readonly JsonSerializerOptions options = new() { PropertyNameCaseInsensitive = true };

    public static IList<RequestMainDataBase> Split(RequestMerge request)
    {
        var requests = new List<RequestMainDataBase>();
        foreach (var data in request.Requests ?? new List<RequestMergeData>())
        {
            var type = TypeOf(data.Type);
            if (type is null)
            {
                requests.Add(data);
                continue;
            }
            var entry = (RequestMainDataBase)Activator.CreateInstance(type);
            entry.Type = data.Type;
            entry.AppName = data.AppName;
            entry.Version = data.Version;
            entry.SecureSession = data.SecureSession;
            entry.NamespaceName = data.NamespaceName;
            entry.Transaction = data.Transaction;
            // The content is read after the header, since reading it may decode it by the version.
            // The request's own Content, which hides the one of its base.
            var content = type.GetProperty("Content", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.DeclaredOnly) ?? type.GetProperty("Content");
            if (content is not null && data.Content is not null)
            {
                var text = data.Content is JsonElement element ? element.GetRawText() : JsonSerializer.Serialize(data.Content);
                content.SetValue(entry, JsonSerializer.Deserialize(text, content.PropertyType, options));
            }
            requests.Add(entry);
        }
        return requests;
    }

    /// <summary>
    /// The request type of each type code a merged request may carry.
    /// </summary>
    private static Type TypeOf(int type) => type switch
    {
        DataPortocolType.DataWindowRetrieve => typeof(RequestDataWindowRetrieves),
        DataPortocolType.DataWindowReselectRow => typeof(RequestDataWindowReselectRow),
        DataPortocolType.DataWindowUpdate => typeof(RequestDataWindowUpdate),
        DataPortocolType.SyntaxFromSQL => typeof(RequestSyntaxFromSql),
        DataPortocolType.ESQLSelect or DataPortocolType.ESQLSelectOne => typeof(RequestESqlSelect),
        DataPortocolType.ESQLInsert => typeof(RequestESqlInsert),
        DataPortocolType.ESQLUpdate => typeof(RequestESqlUpdate),
        DataPortocolType.ESQLDelete => typeof(RequestESqlDelete),
        DataPortocolType.ESQLSelectBlob => typeof(RequestESqlSelectBlob),
        DataPortocolType.ESQLUpdateBlob => typeof(RequestESqlUpdateBlob),
        DataPortocolType.ESQLExcuteStoredprocedure or DataPortocolType.ESQLSelectStoredprocedure => typeof(RequestESqlProcedure),
        DataPortocolType.ESQLOpenCursor => typeof(RequestESqlCursor),
        DataPortocolType.DynamicExecuteImmediate or DataPortocolType.DynamicExecutewithParameter or DataPortocolType.DynamicDescribe or DataPortocolType.DynamicExcuteProcude or DataPortocolType.DynamicOpenCursor => typeof(RequestDynamicSql),
        DataPortocolType.RPCFunction => typeof(RequestRpcProcedure),
        _ => null,
    };
}
