using System.Text.Json.Serialization;

namespace PowerServer.Core {
    /// <summary>
    /// Represents a request body for updating data in a DataWindow.
    /// </summary>
    public class RequestDataWindowUpdateData {
        /// <summary>
        /// Gets or sets the delete rows.
        /// </summary>
        [JsonPropertyName("deleterows"), JsonConverter(typeof(RawStringJsonConverter))]
        public string DeleteRows { get; set; }

        /// <summary>
        /// Gets or sets the primary rows.
        /// </summary>
        [JsonPropertyName("primaryrows"), JsonConverter(typeof(RawStringJsonConverter))]
        public string PrimaryRows { get; set; }

        /// <summary>
        /// Gets or sets the filter rows.
        /// </summary>
        [JsonPropertyName("filterrows"), JsonConverter(typeof(RawStringJsonConverter))]
        public string FilterRows { get; set; }

        /// <summary>
        /// Gets or sets the compute rows.
        /// </summary>
        [JsonPropertyName("computerows"), JsonConverter(typeof(RawStringJsonConverter))]
        public string ComputeRows { get; set; }
    }
}
