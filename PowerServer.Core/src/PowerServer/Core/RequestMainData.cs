using System;
using System.Collections.Generic;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace PowerServer.Core {
    /// <summary>
    /// Represents the main data object for a request.
    /// </summary>
    public class RequestMainData : RequestMainData<object> { }

    /// <summary>
    /// Represents the main data for a request.
    /// </summary>
    public class RequestMainDataBase {
        /// <summary>
        /// Positions in a full header: [version, type, app, namespace, session, transaction id,
        /// transaction name].
        /// </summary>
        readonly int VERSION_INDEX = 0;
        readonly int TYPE_INDEX = 1;
        readonly int APPNAME_INDEX = 2;
        readonly int NAMESPACE_INDEX = 3;
        readonly int SESSION_INDEX = 4;
        readonly int TRANSACTIONID_INDEX = 5;
        readonly int TRANSACTIONNAME_INDEX = 6;

        IList<object> header;
        string appName;
        string namespaceName;
        string secureSession;
        string version;
        string requestId;
        /// <summary>
        /// Starts as a non-null empty transaction, so code can read Transaction without first
        /// checking it for null.
        /// </summary>
        RequestTransaction transaction = new();
        int type;

        /// <summary>
        /// Gets or sets the header of the request.
        /// </summary>
        [JsonPropertyName("header")]
        public IList<object> Header {
            get => header;
            set {
                header = value;
                // Parsing the header overwrites the matching properties. A separate "version" or
                // "type" property that the payload reads later can overwrite them again.
                ParseHeader();
            }
        }

        /// <summary>
        /// Gets or sets the name of the application.
        /// </summary>
        [JsonPropertyName("appname")]
        public string AppName { get => appName; set => appName = value; }

        /// <summary>
        /// Gets or sets the namespace.
        /// </summary>
        [JsonPropertyName("namespace")]
        public string NamespaceName { get => namespaceName; set => namespaceName = value; }

        /// <summary>
        /// Gets or sets the session.
        /// </summary>
        [JsonPropertyName("session")]
        public string SecureSession { get => secureSession; set => secureSession = value; }

        /// <summary>
        /// Gets or sets the version.
        /// </summary>
        [JsonPropertyName("version")]
        public string Version { get => version; set => version = value; }

        /// <summary>
        /// Gets or sets the request id.
        /// </summary>
        [JsonPropertyName("requestid")]
        public string RequestId { get => requestId; set => requestId = value; }

        /// <summary>
        /// Gets or sets the transaction.
        /// </summary>
        [JsonPropertyName("transaction")]
        public RequestTransaction Transaction { get => transaction; set => transaction = value; }

        /// <summary>
        /// Gets or sets the type of the request.
        /// </summary>
        [JsonPropertyName("type")]
        public virtual int Type { get => type; set => type = value; }

        /// <summary>
        /// Gets the log information of the request.
        /// </summary>
        public virtual string GetLogInfo()
            => JsonSerializer.Serialize(GetLogInfoEntry(), new JsonSerializerOptions() {
                WriteIndented = true,
                PropertyNameCaseInsensitive = true,
                Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping
            });

        /// <summary>
        /// Returns the log information entry for the request.
        /// </summary>
        /// <returns>The log information entry for the request.</returns>
        protected virtual object GetLogInfoEntry() {
            return this;
        }

        /// <summary>
        /// Parses the header of the request.
        /// </summary>
        protected virtual void ParseHeader() {
            // A null or empty header leaves every field at its current value.
            if (header == null || header.Count < 1) {
                return;
            }
            // A short header of up to three entries holds only [type, transaction id, transaction
            // name].
            if (header.Count <= 3) {
                SetType(0);
                ParseTransactionInfo(1, 2);
                return;
            }
            // With four or more entries, the full layout applies. Any entry that is missing or not
            // a JsonElement is skipped.
            SetVersion(VERSION_INDEX);
            SetType(TYPE_INDEX);
            SetAppName(APPNAME_INDEX);
            SetNamespace(NAMESPACE_INDEX);
            SetSession(SESSION_INDEX);
            ParseTransactionInfo(TRANSACTIONID_INDEX, TRANSACTIONNAME_INDEX);
        }

        /// <summary>
        /// Sets the version based on the specified version index.
        /// </summary>
        /// <param name="versionIndex">The index of the version.</param>
        /// <returns>None</returns>
        protected void SetVersion(int versionIndex) {
            if (header.Count > versionIndex) {
                // Each entry is converted only while it is still a JsonElement. The entry is then
                // replaced by its plain value, so parsing the header again does not convert it
                // twice.
                if (header[versionIndex] is JsonElement) {
                    Version = ((JsonElement)header[versionIndex]).GetString();
                    header[versionIndex] = Version;
                }
            }
        }

        /// <summary>
        /// Sets the type.
        /// </summary>
        /// <param name="typeIndex">The index of the type.</param>
        /// <returns>None</returns>
        protected void SetType(int typeIndex) {
            if (header.Count > typeIndex) {
                if (header[typeIndex] is JsonElement) {
                    // GetInt32 throws if the type entry is not a JSON number that fits in an int.
                    Type = ((JsonElement)header[typeIndex]).GetInt32();
                    header[typeIndex] = Type;
                }
            }
        }

        /// <summary>
        /// Sets the application name.
        /// </summary>
        /// <param name="appNameIndex">The index of the application name in the arguments.</param>
        /// <returns>None</returns>
        protected void SetAppName(int appNameIndex) {
            if (header.Count > appNameIndex) {
                if (header[appNameIndex] is JsonElement) {
                    AppName = ((JsonElement)header[appNameIndex]).GetString();
                    header[appNameIndex] = AppName;
                }
            }
        }

        /// <summary>
        /// Sets the namespace for the request.
        /// </summary>
        /// <param name="namespaceIndex">The index of the namespace in the arguments.</param>
        /// <returns>None</returns>
        protected void SetNamespace(int namespaceIndex) {
            if (header.Count > namespaceIndex) {
                if (header[namespaceIndex] is JsonElement) {
                    NamespaceName = ((JsonElement)header[namespaceIndex]).GetString();
                    header[namespaceIndex] = NamespaceName;
                }
            }
        }

        /// <summary>
        /// Sets the session for the request.
        /// </summary>
        /// <param name="sessionIndex">The index of the session in the arguments.</param>
        /// <returns>None</returns>
        protected void SetSession(int sessionIndex) {
            if (header.Count > sessionIndex) {
                if (header[sessionIndex] is JsonElement) {
                    SecureSession = ((JsonElement)header[sessionIndex]).GetString();
                    header[sessionIndex] = SecureSession;
                }
            }
        }

        /// <summary>
        /// The name is read only when an id entry was parsed. A new Transaction replaces any
        /// earlier one.
        /// </summary>
        void ParseTransactionInfo(int IdIndex, int nameIndex) {
            if (header.Count > IdIndex) {
                if (header[IdIndex] is JsonElement) {
                    Transaction = new() { TransactionId = ((JsonElement)header[IdIndex]).GetString() };
                    header[IdIndex] = Transaction.TransactionId;
                    if (header.Count > nameIndex) {
                        if (header[nameIndex] is JsonElement) {
                            Transaction.TransactionName = ((JsonElement)header[nameIndex]).GetString();
                            header[nameIndex] = Transaction.TransactionName;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Represents a main data object for a request.
    /// </summary>
    /// <typeparam name="TData">The type of the data object.</typeparam>
    public class RequestMainData<TData> : RequestMainDataBase {
        TData content;

        /// <summary>
        /// Gets or sets the data object for the request.
        /// </summary>
        [JsonPropertyName("content")]
        public virtual TData Content { get => content; set => content = value; }
    }
}
