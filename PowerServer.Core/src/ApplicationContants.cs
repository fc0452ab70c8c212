/// <summary>
/// Texts the server writes into its replies.
/// </summary>
internal static class ApplicationContants
{
    /// <summary>
    /// An empty JSON object, written where a reply has no values to give.
    /// </summary>
    public const string EmptyJson = "{}";
}
