namespace PowerServer.Core {
    /// <summary>
    /// Represents a security report request.
    /// </summary>
    public class RequestSecurityReport {
        /// <summary>
        /// Plain holder with no validation. It may be null.
        /// </summary>
        string errorMessage;

        /// <summary>
        /// Gets or sets the error message.
        /// </summary>
        public string ErrorMessage { get => errorMessage; set => errorMessage = value; }
    }
}
