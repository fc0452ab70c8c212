/*
 * RequestDataWindowUpdate is a type-3 request whose content setter decodes the DataWindow syntax
 * with the request's Version the moment content is assigned. Version must therefore be set before
 * Content, because the decode is not repeated later. For logging, a nested RequestHeader subclass
 * copies selected content fields into flat, null-tolerant strings that are then serialized.
 */
using System;
using System.Linq;
using System.Text.Json.Serialization;

namespace PowerServer.Core {
    /// <summary>
    /// Represents a request to update data from a DataWindow in a data store.
    /// </summary>
    public class RequestDataWindowUpdate : RequestDwMainData {
        RequestDataWindowParameters content;
        /// <summary>
        /// Defaults to 3, but both the Type setter and a header parse that calls SetType write
        /// through this override, so either can replace it.
        /// </summary>
        int type = 3;

        /// <summary>
        /// Gets or sets the type of the request.
        /// </summary>
        [JsonPropertyName("type")]
        public override int Type { get => type; set => type = value; }

        /// <summary>
        /// Gets or sets the content of the request.
        /// </summary>
        [JsonPropertyName("content")]
        public RequestDataWindowParameters Content {
            get => content;
            set {
                content = value;
                if (content != null) {
                    // Uses Version as it stands at assignment time, and a null content skips
                    // decoding.
                    content.DescryptSyntax(Version);
                }
            }
        }

        /// <summary>
        /// Gets the log information for the request.
        /// </summary>
        protected override object GetLogInfoEntry()
            => new DataWindowUpdateLogInfo(this);

        class DataWindowUpdateLogInfo : RequestHeader {
            /// <summary>
            /// The order numbers fix where each field appears among the serialized log properties.
            /// </summary>
            [JsonPropertyOrder(20)]
            public string Parent { get; }
            [JsonPropertyOrder(21)]
            public string DataObject { get; }
            [JsonPropertyOrder(22)]
            public bool? IsReport { get; }
            [JsonPropertyOrder(23)]
            public bool? IsDynamic { get; }
            [JsonPropertyOrder(24)]
            public string UpdateProperties { get; }
            [JsonPropertyOrder(25)]
            public string UpdateColumns { get; }
            [JsonPropertyOrder(28)]
            public string Argument { get; }
            [JsonPropertyOrder(29)]
            public string DwSyntax { get; }
            [JsonPropertyOrder(31)]
            public string TransactionId { get; }
            public DataWindowUpdateLogInfo(RequestDataWindowUpdate request)
                : base(request) {
                Parent = request.Content?.Parent;
                DataObject = request.Content?.DataObject;
                IsReport = request.Content?.IsReport;
                IsDynamic = request.Content?.IsDynamic;
                TransactionId = request.Transaction?.TransactionId?.ToString();
                var properties = request.Content?.UpdateProperties;
                if (properties != null) {
                    // For example, Table "emp", a null IncrementColumn and KeyModification 1 give
                    // "table=emp, id_update=, upd_where=0, key_mod=1".
                    UpdateProperties = $"table={properties.Table}, id_update={properties.IncrementColumn}, upd_where=0, key_mod={properties.KeyModification}";
                    // A null or empty column list leaves UpdateColumns null, because null?.Count >
                    // 0 is false.
                    if (properties.UpdatableColumns?.Count > 0) {
                        UpdateColumns = string.Join(',', properties.UpdatableColumns);
                    }
                }
                var args = request.Content?.Parameters;
                if (args != null && args.Count > 0) {
                    // Each parameter becomes name@value, for example "id@5", and the pairs are
                    // joined with commas. A null or empty list leaves Argument null.
                    var argArray = args.Select(p => $"{p.ParameterName}@{p.ParameterValue}");
                    Argument = string.Join(",", argArray);
                }
                DwSyntax = StringTruncator.Truncate(request.Content?.DWSyntax, 100);
            }
        }
    }
}
