/*
 * Holds the application name, secure string and session id sent in the content of a session
 * request.
 */
using System.Text.Json.Serialization;

namespace PowerServer.Core;

public class RequestSessionContent
{
    private string _appName;
    private string _secureString;
    private string _sessionId;

    public RequestSessionContent()
    {
    }

    [JsonPropertyName("applicationname")]
    public string ApplicationName
    {
        get { return _appName; }
        set { _appName = value; }
    }

    /// <summary>
    /// Mapped to the JSON key securestring. The class does not read or transform the value.
    /// </summary>
    [JsonPropertyName("securestring")]
    public string SecureString
    {
        get { return _secureString; }
        set { _secureString = value; }
    }

    [JsonPropertyName("sessionid")]
    public string SessionId
    {
        get { return _sessionId; }
        set { _sessionId = value; }
    }
}
