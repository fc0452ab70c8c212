namespace PowerServer.Core
{
    /// <summary>
    /// Represents a security verification request.
    /// </summary>
    public class RequestSecurityVerification
    {
        /// <summary>
        /// Plain holder with no validation. It may be null.
        /// </summary>
        string program;

        /// <summary>
        /// Gets or sets the program associated with the request.
        /// </summary>
        public string Program
        {
            get => program;
            set => program = value;
        }
    }
}
