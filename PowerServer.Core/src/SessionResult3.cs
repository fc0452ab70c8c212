/*
 * Builds the reply to a session request from a SessionResult2. On success it copies the session
 * id, licensing values, version, secure string, reminder settings and request timeout. The payload
 * is a SessionResultModel, which adds only the request timeout and session id to the envelope, at
 * serialization orders 20 and 21. A null or failed response leaves every field at its default:
 * null strings, false and zero.
 */
using PowerServer.Core;
using System.Text.Json.Serialization;

internal class SessionResult3 : BaseResult, ISessionResult, IBaseResult
{
    protected override ResultEnvelope CreatePayload() => new SessionResultModel(this);

    private readonly string _sessionId;

    private bool _remind;

    private int _remainingDays;

    private readonly string _watermark;

    private readonly string _licenseMode;

    private string _psVersion;

    private string _secureString;

    private int _requestTimeout;

    public SessionResult3(RequestMainDataBase reqData, SessionResult2 response) : base(reqData, response)
    {
        // This check guards only the reads below; the base constructor has already received the
        // response, whether null or not.
        if (response != null && response.IsSuccess)
        {
            _sessionId = response.GetSessionId();
            _watermark = response.GetWatermark();
            _licenseMode = response.GetLicenseMode();
            PsVersion = response.GetPsVersion();
            SecureString = response.GetSecureString();
            Remind = response.GetRemind();
            RemainingDays = response.GetRemainingDays();
            RequestTimeout = response.GetRequestTimeout();
        }
    }

    public string SessionId => _sessionId;

    public bool Remind
    {
        get { return _remind; }

        set { _remind = value; }
    }

    public int RemainingDays
    {
        get { return _remainingDays; }

        set { _remainingDays = value; }
    }

    public string Watermark => _watermark;

    public string LicenseMode => _licenseMode;

    public string PsVersion
    {
        get { return _psVersion; }

        set { _psVersion = value; }
    }

    public string SecureString
    {
        get { return _secureString; }

        set { _secureString = value; }
    }

    public int RequestTimeout
    {
        get { return _requestTimeout; }

        set { _requestTimeout = value; }
    }

    private sealed class SessionResultModel : ResultEnvelope
    {
        private readonly int _requestTimeout;

        private readonly string _sessionId;

        /// <summary>
        /// The envelope copies both values when it is built, so changes to the result after that
        /// are not reflected in it.
        /// </summary>
        public SessionResultModel(SessionResult3 result) : base(result)
        {
            _sessionId = result.SessionId;
            _requestTimeout = result.RequestTimeout;
        }

        [JsonPropertyOrder(20)]
        public int RequestTimeout => _requestTimeout;

        [JsonPropertyOrder(21)]
        public string SessionId => _sessionId;
    }
}
