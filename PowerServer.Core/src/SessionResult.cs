/*
 * Session reply; its payload adds the session id taken from the result.
 */
using System.Text.Json.Serialization;
using PowerServer.Core;

internal sealed class SessionResult : SessionResult3
{
    public SessionResult(RequestMainDataBase reqData, SessionResult2 response) : base(reqData, response)
    {
    }

    private sealed class SessionPayload : ResultEnvelope
    {
        private readonly string sessionId;

        public SessionPayload(SessionResult result) : base(result)
        {
            // Copied at construction, so the payload keeps the id it had then.
            this.sessionId = result.SessionId;
        }
        /// <summary>
        /// Orders SessionId at 20 among the envelope's JSON properties.
        /// </summary>
        [JsonPropertyOrder(20)]
        public string SessionId => this.sessionId;
    }
}
