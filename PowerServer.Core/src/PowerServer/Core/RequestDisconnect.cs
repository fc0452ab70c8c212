using System.Text.Json.Serialization;

namespace PowerServer.Core {
    /// <summary>
    /// Represents a request to disconnect.
    /// </summary>
    public class RequestDisconnect : RequestMainData {
        /// <summary>
        /// Default type code for a disconnect. A "type" value in the payload or a header entry can
        /// overwrite it.
        /// </summary>
        int type = 8;
        /// <summary>
        /// Gets or sets the type of the request.
        /// </summary>
        [JsonPropertyName("type")]
        public override int Type { get => type; set => type = value; }

        /// <summary>
        /// Gets the log entry object for the request.
        /// </summary>
        protected override object GetLogInfoEntry()
            => new DisconnectLogInfo(this);
        /// <summary>
        /// Logs the header fields plus the transaction id. The id is null when there is no
        /// transaction.
        /// </summary>
        class DisconnectLogInfo : RequestHeader {
            [JsonPropertyOrder(91)]
            public string TransactionId { get; }
            public DisconnectLogInfo(RequestDisconnect request)
                : base(request) {
                TransactionId = request.Transaction?.TransactionId?.ToString();
            }
        }
    }
}
