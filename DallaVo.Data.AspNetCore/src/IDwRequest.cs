namespace DallaVo.Data
{
    /// <summary>
    /// A DataWindow request as a client sends it: a retrieve, an update, or a combination of them.
    /// </summary>
    public interface IDwRequest
    {
        RequestType RequestType { get; }
    }

    /// <summary>
    /// The request kind; its number is the second header entry of a result and the first header
    /// entry of each item of a combined request.
    /// </summary>
    public enum RequestType
    {
        Retrieve,
        Update,
        Combination
    }
}
