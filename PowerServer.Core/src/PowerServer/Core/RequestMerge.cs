using System.Collections.Generic;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace PowerServer.Core {
    /// <summary>
    /// Represents a merge request.
    /// </summary>
    public class RequestMerge : RequestMainData {
        /// <summary>
        /// The child requests inherit app, version, session and namespace from this batch header.
        /// </summary>
        IList<RequestMergeData> requests;
        int continueOnError;
        int type = 99;

        /// <summary>
        /// Gets or sets the type of the request.
        /// </summary>
        [JsonPropertyName("type")]
        public override int Type { get => type; set => type = value; }

        /// <summary>
        /// Gets or sets the value indicating whether to continue executing requests if an error occurs.
        /// </summary>
        [JsonPropertyName("continueonerror")]
        public int ContinueOnError { get => continueOnError; set => continueOnError = value; }

        /// <summary>
        /// Gets or sets the list of requests.
        /// </summary>
        [JsonPropertyName("requests")]
        public IList<RequestMergeData> Requests {
            get => requests;
            set {
                requests = value;
                if (requests != null) {
                    foreach (var d in requests) {
                        // Child header layout: [type, transaction id, transaction name]. Entries
                        // are taken only when the type is a long and the id and name are strings.
                        // Any other values are ignored.
                        if (d.Header != null && d.Header.Count >= 1) {
                            var TYPE_INDEX = 0;
                            if (d.Header.Count > TYPE_INDEX) {
                                if (d.Header[TYPE_INDEX] is long) {
                                    var n = ((long)d.Header[TYPE_INDEX]);
                                    d.Type = (int)n;
                                }
                            }
                            var TRANSACTIONID_INDEX = 1;
                            if (d.Header.Count > TRANSACTIONID_INDEX) {
                                if (d.Header[TRANSACTIONID_INDEX] is string) {
                                    var s = ((string)d.Header[TRANSACTIONID_INDEX]);
                                    d.Transaction = new() { TransactionId = s };
                                    var TRANSACTIONNAME_INDEX = 2;
                                    if (d.Header.Count > TRANSACTIONNAME_INDEX) {
                                        if (d.Header[TRANSACTIONNAME_INDEX] is string) {
                                            d.Transaction.TransactionName = ((string)d.Header[TRANSACTIONNAME_INDEX]);
                                        }
                                    }
                                }
                            }
                            // These values are copied from the batch as they are when the list is
                            // assigned. If the batch header is parsed after "requests", the
                            // children receive the values from before that parse.
                            d.AppName = AppName;
                            d.Version = Version;
                            d.SecureSession = SecureSession;
                            d.NamespaceName = NamespaceName;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Parses the header of the request.
        /// </summary>
        protected override void ParseHeader() {
            // Batch header layout: [version, type, continue-on-error, app, namespace, session].
            // The batch header has no transaction entries.
            if (Header == null || Header.Count < 1) {
                return;
            }
            SetVersion(0);
            SetType(1);
            var CONTINUEONERROR_INDEX = 2;
            if (Header.Count > CONTINUEONERROR_INDEX) {
                // Only a long or a JSON number is accepted here. Any other value leaves
                // ContinueOnError unchanged.
                if (Header[CONTINUEONERROR_INDEX] is long) {
                    var n = ((long)Header[CONTINUEONERROR_INDEX]);
                    ContinueOnError = (int)n;
                } else if (Header[CONTINUEONERROR_INDEX] is JsonElement { ValueKind: JsonValueKind.Number } e) {
                    ContinueOnError = e.GetInt32();
                }
            }
            SetAppName(3);
            SetNamespace(4);
            SetSession(5);
        }

        /// <summary>
        /// Gets the log information for the request.
        /// </summary>
        public override string GetLogInfo() {
            var requests = MergeRequestSplitter.Split(this);

            var l = new StringBuilder();
            for (int i = 0; i < requests.Count; i++) {
                // A null entry is serialized as it is, which gives "null" instead of throwing.
                var s = requests[i] is not null ? requests[i].GetLogInfo() : JsonSerializer.Serialize(requests[i]);
                // Every entry except the last gets a trailing comma and a line break. For example,
                // three entries give "a,\nb,\nc".
                if (requests.Count > 1 && i < requests.Count - 1) {
                    s += ",";
                }
                if (i == requests.Count - 1) {
                    l.Append(s);
                } else {
                    l.AppendLine(s);
                }
            }
            return l.ToString();
        }
    }

    /// <summary>
    /// Represents the data for a merge request.
    /// </summary>
    public class RequestMergeData : RequestMainData {
        int type;
        object content;

        /// <summary>
        /// Gets or sets the type of the request.
        /// </summary>
        [JsonPropertyName("type")]
        public override int Type { get => type; set => type = value; }

        /// <summary>
        /// Gets or sets the content of the request.
        /// </summary>
        [JsonPropertyName("content")]
        public object Content { get => content; set => content = value; }
    }
}
