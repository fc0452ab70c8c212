/*
 * Scans assemblies for concrete classes marked with InjectionAttribute and registers each one in a
 * service collection. It also keeps metadata for classes whose attribute is a RegistryAttribute.
 * Build adds an IServiceRegistry over that metadata and creates the provider, so every AddServices
 * call must come before Build.
 */
using System.Reflection;
using Microsoft.Extensions.DependencyInjection;

namespace PowerServer.Tools.Sdk;

public class ServiceBuilder
{
    private readonly List<RegistryMetadata> _items = new();

    public IServiceCollection Services { get; } = new ServiceCollection();

    public void AddServices(Assembly assembly)
    {

        var types = assembly.GetTypes();
        foreach (var item in types)
        {
            if (!item.IsClass || item.IsAbstract)
            {
                continue;
            }

            // inherit: true also picks up the attribute from a base class, so derived concrete
            // classes get registered too.
            var attribute = item.GetCustomAttribute(typeof(InjectionAttribute), inherit: true);

            if (attribute is not InjectionAttribute injectionAttribute)
            {
                continue;
            }

            var serviceType = injectionAttribute.ServiceType ?? item;
            // A lifetime outside these three values registers nothing, yet the class can still be
            // recorded in the metadata below.
            switch (injectionAttribute.ServiceLifetime)
            {
                case ServiceLifetime.Scoped:
                    this.Services.AddScoped(serviceType, item);
                    break;
                case ServiceLifetime.Singleton:
                    this.Services.AddSingleton(serviceType, item);
                    break;
                case ServiceLifetime.Transient:
                    this.Services.AddTransient(serviceType, item);
                    break;
            }

            if (attribute is RegistryAttribute)
            {
                this._items.Add(new RegistryMetadata(attribute, serviceType, item));
            }
        }
    }

    public ServiceProvider Build()
    {
        this.Services.AddSingleton<IServiceRegistry>(provider => new ServiceRegistry(provider, this._items));
        return this.Services.BuildServiceProvider();
    }
}
