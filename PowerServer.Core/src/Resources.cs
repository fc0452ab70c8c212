/// <summary>
/// The keys of the health check reports, read from Messages.resx.
/// </summary>
internal static class Resources
{
    internal static string PowerServerHealthCheck_ErrorsKey => Messages.ResourceManager.GetString("PowerServerHealthCheck_ErrorsKey");

    internal static string PowerServerHealthCheck_ProblemsKey => Messages.ResourceManager.GetString("PowerServerHealthCheck_ProblemsKey");

    internal static string PowerServerHealthCheck_SuccessfulKey => Messages.ResourceManager.GetString("PowerServerHealthCheck_SuccessfulKey");
}
