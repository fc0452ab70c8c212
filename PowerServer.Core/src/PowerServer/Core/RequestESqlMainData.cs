namespace PowerServer.Core {
    /// <summary>
    /// Represents the main data for an eSQL request.
    /// </summary>
    public class RequestESqlMainData : RequestMainData { }
}
