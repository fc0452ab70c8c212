using System.Text.Json.Serialization;

namespace PowerServer.Core
{
    /// <summary>
    /// Represents an RPC SQL operation request.
    /// </summary>
    public class RequestRpcSqlOperation : RequestSqlOperation
    {
        /// <summary>
        /// Serialized as "functionname". The SQL fields are inherited from RequestSqlOperation.
        /// </summary>
        string functionName;
        /// <summary>
        /// Gets or sets the name of the function to be called.
        /// </summary>
        [JsonPropertyName("functionname")]
        public string FunctionName
        {
            get => functionName;
            set => functionName = value;
        }
    }
}
