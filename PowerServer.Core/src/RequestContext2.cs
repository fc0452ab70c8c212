/*
 * Request details with defaults: an empty session id and API, and the UTC time the instance was
 * created, until each is set.
 */
using System;

internal sealed class RequestContext2
{
    private string _sessionId = string.Empty;

    private string _requestApi = String.Empty;

    private DateTime _requestTime = DateTime.UtcNow;

    public string SessionId { get => _sessionId; set => _sessionId = value; }

    public string RequestApi { get => _requestApi; set => _requestApi = value; }

    public DateTime RequestTime { get => _requestTime; set => _requestTime = value; }
}
