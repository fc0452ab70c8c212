using System.Collections.Generic;

namespace PowerServer.Core;

/// <summary>
/// The reply body a server API returns to its client.
/// </summary>
public interface IResponseResult
{
    bool IsSuccess { get; }

    /// <summary>
    /// The status values in fixed positions: version, type, then the session's and the SQL's codes
    /// and texts.
    /// </summary>
    IList<object> Header { get; }

    string LogInfo { get; }
}
