/*
 * Yields registrations from ServiceBuilder whose attribute is of the requested type and passes the
 * optional predicate. A null predicate accepts all of them. Services are created only when
 * GetService is called on an item, not during enumeration.
 */
namespace PowerServer.Tools.Sdk;

public class ServiceRegistry : IServiceRegistry
{
    private readonly IServiceProvider _provider;
    private readonly List<RegistryMetadata> _items;

    public ServiceRegistry(IServiceProvider provider, List<RegistryMetadata> items)
    {
        _items = items;
        _provider = provider;
    }

    public IEnumerable<RegistryItem<TAttribute, TService>> Select<TAttribute, TService>(Predicate<TAttribute>? predicate = null)
    {
        foreach (var item in _items)
        {
            if (item.Attribute is not TAttribute targetAttribute) continue;

            if (predicate is not null)
            {
                if (!predicate(targetAttribute)) continue;
            }

            yield return new RegistryItem<TAttribute, TService>(item.ServiceType, targetAttribute, _provider);
        }
    }
}
