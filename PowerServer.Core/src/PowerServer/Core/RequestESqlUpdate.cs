using System.Text.Json.Serialization;

namespace PowerServer.Core {
    /// <summary>
    /// Represents a request to update data in an eSQL database.
    /// </summary>
    public class RequestESqlUpdate : RequestESqlMainData {
        RequestSqlOperation content;
        /// <summary>
        /// Default type code for an update request. A "type" value in the payload or a header entry
        /// can overwrite it.
        /// </summary>
        int type = 13;
        /// <summary>
        /// Gets or sets the type of the request.
        /// </summary>
        [JsonPropertyName("type")]
        public override int Type { get => type; set => type = value; }

        /// <summary>
        /// Gets or sets the content of the request.
        /// </summary>
        [JsonPropertyName("content")]
        public RequestSqlOperation Content {
            get => content;
            // The SQL is decoded with Version at assignment time, so Version must already be
            // known.
            set {
                content = value;
                if (content != null) {
                    content.DescryptSqlSyntax(Version);
                }
            }
        }

        /// <summary>
        /// Gets the log entry object for the request.
        /// </summary>
        protected override object GetLogInfoEntry()
            => new SqlRequestData(this, Content);
    }
}
