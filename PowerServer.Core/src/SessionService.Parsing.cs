using System;
using System.Collections.Generic;
using System.Linq;

internal sealed partial class SessionService
{
    /// <summary>
    /// A client names its session by the id the server gave it; any other text is no session.
    /// </summary>
    private SessionErrorCode ParseSession(string secureSession, string clientIPAddress, out RequestContext2 requestContext)
    {
        requestContext = new RequestContext2();
        if (string.IsNullOrWhiteSpace(secureSession))
        {
            return SessionErrorCode.BadArgument;
        }
        if (!_connectionNotifier.TryGetRequest(secureSession, out _))
        {
            return SessionErrorCode.InvalidSession;
        }
        requestContext.SessionId = secureSession;
        return SessionErrorCode.Success;
    }

    /// <summary>
    /// A session that recorded no API serves every API.
    /// </summary>
    private static bool IsRequestApiMatched(string recordedApi, string requestApi)
    {
        return string.IsNullOrEmpty(recordedApi) || string.Equals(recordedApi, requestApi, StringComparison.OrdinalIgnoreCase);
    }

    private static SessionResult2 CreateFailedResult(string sessionId, SessionErrorCode errorCode, SessionState sessionState, string message)
    {
        return new SessionResult2(false, sessionId, sessionState)
        {
            ErrorCode = (int)errorCode,
            FailedException = new InvalidOperationException(string.IsNullOrEmpty(message) ? errorCode.ToString() : message)
        };
    }

    /// <summary>
    /// The secure string a client opens its session with carries the random number that signs its
    /// later requests; an empty one is refused.
    /// </summary>
    private static SessionErrorCode ValidateSecureString(string secureString, string version, out RandomNumberRequest randomNumber)
    {
        randomNumber = new RandomNumberRequest { RequestTime = DateTime.UtcNow, RandomNumber = secureString };
        return string.IsNullOrWhiteSpace(secureString) ? SessionErrorCode.BadArgument : SessionErrorCode.Success;
    }

    public IList<PowerServer.Core.SessionQueryResult> GetAllSessionsObject()
    {
        return _connectionNotifier.GetSessions().Select(request => new PowerServer.Core.SessionQueryResult
        {
            SessionId = request.GetSessionId(),
            Application = request.GetAppName(),
            SessionState = request.GetISession().SessionState.ToString(),
            CreateTime = request.GetISession().CreateTime,
            LastVisitTime = request.GetISession().LastVisitTime,
            Duration = (long)(request.GetISession().LastVisitTime - request.GetISession().CreateTime).TotalSeconds,
        }).ToList<PowerServer.Core.SessionQueryResult>();
    }
}
