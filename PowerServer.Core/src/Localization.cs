/// <summary>
/// The messages of the configuration providers, read from Messages.resx.
/// </summary>
internal static class Localization
{
    /// <summary>
    /// Uses the current UI culture and gives null for a name the resources lack, so each name must
    /// match its entry exactly.
    /// </summary>
    internal static string CannotFindConnectionsForGroup() => Messages.ResourceManager.GetString("CannotFindConnectionsForGroup");

    internal static string ErrorNotSupportModifyArgumentsConfigruation() => Messages.ResourceManager.GetString("ErrorNotSupportModifyArgumentsConfigruation");

    internal static string InvalidCacheGroup() => Messages.ResourceManager.GetString("InvalidCacheGroup");

    internal static string InvalidTransactionId() => Messages.ResourceManager.GetString("InvalidTransactionId");

    internal static string OperationNotSupported() => Messages.ResourceManager.GetString("OperationNotSupported");
}
