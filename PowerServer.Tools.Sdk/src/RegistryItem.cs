/*
 * Pairs a registration's attribute with a deferred lookup. GetService asks the stored provider for
 * the service type on each call and casts the result.
 */
namespace PowerServer.Tools.Sdk;

public class RegistryItem<TAttribute, TService>
{
    public RegistryItem(Type serviceType, TAttribute attribute, IServiceProvider provider)
    {
        _provider = provider;
        _serviceType = serviceType;

        Attribute = attribute;
    }

    public TAttribute Attribute { get; set; }

    public TService? GetService()
    {
        return (TService?)_provider.GetService(_serviceType);
    }

    private readonly Type _serviceType;
    private readonly IServiceProvider _provider;
}
