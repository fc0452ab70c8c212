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
        1 => typeof(RequestDataWindowRetrieves),
        2 => typeof(RequestDataWindowReselectRow),
        3 => typeof(RequestDataWindowUpdate),
        4 => typeof(RequestSyntaxFromSql),
        11 or 34 => typeof(RequestESqlSelect),
        12 => typeof(RequestESqlInsert),
        13 => typeof(RequestESqlUpdate),
        14 => typeof(RequestESqlDelete),
        15 => typeof(RequestESqlSelectBlob),
        16 => typeof(RequestESqlUpdateBlob),
        17 or 33 => typeof(RequestESqlProcedure),
        18 => typeof(RequestESqlCursor),
        21 or 22 or 23 or 24 or 25 => typeof(RequestDynamicSql),
        29 => typeof(RequestRpcProcedure),
        _ => null,
    };
}
