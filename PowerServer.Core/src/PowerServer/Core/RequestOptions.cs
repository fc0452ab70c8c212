namespace PowerServer.Core {
    /// <summary>
    /// Represents options for making a request.
    /// </summary>
    public class RequestOptions {
        /// <summary>
        /// The default timeout is 3600. The unit is whatever the callers use.
        /// </summary>
        int timeout = 3600;

        /// <summary>
        /// Gets or sets the timeout value for the request.
        /// </summary>
        public int Timeout { get => timeout; set => timeout = value; }
    }
}
