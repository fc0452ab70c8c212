using System.Collections.Generic;
using System.Linq;
using PowerServer.Core;

/// <summary>
/// The reply to a retrieve of several DataWindows, failed when one of them failed.
/// </summary>
internal static class CompositeResultBuilder
{
    public static IDataWindowCompositeList Build(IList<IDataWindowCompositeResult> results, RequestMainDataBase request, ISessionValidationResult session)
    {
        var failed = results.FirstOrDefault(result => result.DwSqlDbCode != 0);
        return new CompositeListResponse(request, results, failed?.DwSqlDbCode ?? 0, failed?.DwSqlErrText, session);
    }
}
