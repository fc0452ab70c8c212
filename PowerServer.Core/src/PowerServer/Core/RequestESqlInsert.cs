using System.Text.Json.Serialization;

namespace PowerServer.Core {
    /// <summary>
    /// Represents a request to insert data into an eSQL database.
    /// </summary>
    public class RequestESqlInsert : RequestESqlMainData {
        RequestSqlOperation content;
        /// <summary>
        /// Default type code for an insert request. A "type" value in the payload or a header entry
        /// can overwrite it.
        /// </summary>
        int type = 12;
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
