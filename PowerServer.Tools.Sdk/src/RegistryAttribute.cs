using Microsoft.Extensions.DependencyInjection;

namespace PowerServer.Tools.Sdk;

/// <summary>
/// Besides the normal registration, ServiceBuilder records classes marked with this attribute so
/// that IServiceRegistry.Select can enumerate them by attribute.
/// </summary>
public class RegistryAttribute : InjectionAttribute
{
    /// <summary>
    /// Initializes a new instance of the <see cref="RegistryAttribute"/> class.
    /// </summary>
    public RegistryAttribute()
    {

    }
    /// <summary>
    /// Initializes a new instance of the <see cref="RegistryAttribute"/> class.
    /// </summary>
    /// <param name="serviceLifetime"></param>
    public RegistryAttribute(ServiceLifetime serviceLifetime) : base(serviceLifetime)
    {

    }
}
