using Microsoft.Extensions.Logging;

internal sealed partial class ValidationClient
{
    /// <summary>
    /// Every error this class writes goes through this method at Error level.
    /// </summary>
    private void ErrorInfo(string message) => logger.LogError(message);
}
