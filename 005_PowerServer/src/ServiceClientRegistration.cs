using PowerServer.Shared;

/// <summary>
/// Registered as the ConnectionResolver implementation.
/// </summary>
[Injection(typeof(ConnectionResolver))]
internal sealed class ServiceClientRegistration : ConnectionResolver
{
    private readonly DatabaseFactoryRegistry _factoryRegistry;

    public ServiceClientRegistration(DatabaseFactoryRegistry factoryRegistry)
    {
        _factoryRegistry = factoryRegistry;
    }
}
