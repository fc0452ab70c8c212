using System.Text.Json.Serialization;

namespace PowerServer.Core {
    /// <summary>
    /// Represents an RPC procedure request.
    /// </summary>
    public class RequestRpcProcedure : RequestESqlMainData {
        RequestRpcSqlOperation content;
        /// <summary>
        /// Default type code for an RPC procedure. A "type" value in the payload or a header entry
        /// can overwrite it.
        /// </summary>
        int type = 29;
        /// <summary>
        /// Gets or sets the type of the request.
        /// </summary>
        [JsonPropertyName("type")]
        public override int Type { get => type; set => type = value; }

        /// <summary>
        /// Gets or sets the content of the request.
        /// </summary>
        [JsonPropertyName("content")]
        public RequestRpcSqlOperation Content {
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
            => new RpcProcedureLogInfo(this, Content);

        /// <summary>
        /// Adds the function name to the standard SQL log entry. The name is null when Content is
        /// null.
        /// </summary>
        class RpcProcedureLogInfo : SqlRequestData {
            public string FunctionName { get; }
            public RpcProcedureLogInfo(RequestRpcProcedure request, RequestRpcSqlOperation content)
                : base(request, content) {
                FunctionName = content?.FunctionName;
            }
        }
    }
}
