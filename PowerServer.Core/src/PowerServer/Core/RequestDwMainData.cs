namespace PowerServer.Core {
    /// <summary>
    /// Represents the main data for a request DW operation.
    /// </summary>
    public class RequestDwMainData : RequestMainData { }
}
