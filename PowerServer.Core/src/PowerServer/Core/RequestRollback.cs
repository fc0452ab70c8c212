namespace PowerServer.Core {
    /// <summary>
    /// Represents a request to rollback a transaction.
    /// </summary>
    public class RequestRollback : RequestMainData {

        /// <summary>
        /// Default type code for a rollback. A "type" value in the payload or a header entry can
        /// overwrite it.
        /// </summary>
        int type = 10;

        /// <summary>
        /// Gets or sets the type of the request.
        /// </summary>
        [System.Text.Json.Serialization.JsonPropertyName("type")]
        public override int Type { get => type; set => type = value; }

        /// <summary>
        /// Gets the log entry object for the request.
        /// </summary>
        protected override object GetLogInfoEntry()
            => new RollbackLogInfo(this);
        /// <summary>
        /// Logs the header fields plus the transaction id. The id is null when there is no
        /// transaction.
        /// </summary>
        class RollbackLogInfo : RequestHeader {
            [System.Text.Json.Serialization.JsonPropertyOrder(90)]
            public string TransactionId { get; }
            public RollbackLogInfo(RequestRollback request)
                : base(request) {
                TransactionId = request.Transaction?.TransactionId;
            }
        }
    }
}
