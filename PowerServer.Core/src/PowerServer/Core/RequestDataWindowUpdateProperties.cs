using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace PowerServer.Core {
    /// <summary>
    /// Represents the update properties for a request related to updating data in a DataWindow.
    /// </summary>
    public class RequestDataWindowUpdateProperties {
        /// <summary>
        /// Gets or sets the table name.
        /// </summary>
        [JsonPropertyName("table")]
        public string Table { get; set; }

        /// <summary>
        /// Gets or sets the increment column.
        /// </summary>
        [JsonPropertyName("incrementcolumn")]
        public string IncrementColumn { get; set; }

        /// <summary>
        /// Represents a property that indicates whether a where clause is used in a query.
        /// </summary>
        [JsonPropertyName("whereclause")]
        public int WhereClause { get; set; }

        /// <summary>
        /// Gets or sets the key modification value.
        /// </summary>
        [JsonPropertyName("keymodification")]
        public int KeyModification { get; set; }

        /// <summary>
        /// Gets or sets the list of unique key columns.
        /// </summary>
        [JsonPropertyName("uniquekeycolumns")]
        public IList<string> UniqueKeyColumns { get; set; }

        /// <summary>
        /// Gets or sets the list of updatable columns.
        /// </summary>
        [JsonPropertyName("updatablecolumns")]
        public IList<string> UpdatableColumns { get; set; }
    }
}
