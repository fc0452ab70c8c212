/*
 * A session request adds a Session value, taking the content's SecureString first and SessionId
 * when that is null, and a missing Content gives null. The other two types are plain result
 * holders.
 */
using System.Text.Json.Serialization;
using PowerServer.Core;

internal sealed class SessionRequest : RequestHeader
{
    public SessionRequest(RequestSession request) : base(request)
    {
        Session = request.Content?.SecureString ?? request.Content?.SessionId;
    }

    [JsonPropertyOrder(99)]
    public string Session { get; set; }
}

internal sealed class SessionValidationResult : ISessionValidationResult
{
    public int ErrCode { get; set; }

    public string ErrMsg { get; set; }

    public string SessionId { get; set; }
}

internal sealed class SessionResponse : ResultBase
{
    private DatabaseTransaction _transaction;
}
