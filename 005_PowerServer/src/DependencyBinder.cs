using PowerServer.Shared;

/// <summary>
/// Keeps the service and host environment that are injected into it.
/// </summary>
[Injection]
internal sealed class DependencyBinder
{
    private readonly ServiceBase service;
    private readonly HostEnvironment environment;
    public DependencyBinder(ServiceBase service, HostEnvironment environment)
    {
        this.service = service;
        this.environment = environment;
    }
}
