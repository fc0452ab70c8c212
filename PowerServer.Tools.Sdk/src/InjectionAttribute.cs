/*
 * Marks a class for registration by ServiceBuilder. ServiceType, when given, is the type it is
 * registered under, and ServiceLifetime chooses its lifetime. Constructors without a lifetime
 * leave it at the enum default, Singleton.
 */
using Microsoft.Extensions.DependencyInjection;

namespace PowerServer.Tools.Sdk;

[AttributeUsage(AttributeTargets.Class,AllowMultiple=false)]
public class InjectionAttribute : Attribute
{
    public InjectionAttribute()
    {
    }

    public InjectionAttribute(Type serviceType)
    {
        ServiceType = serviceType;
    }

    public InjectionAttribute(ServiceLifetime serviceLifetime)
    {
        ServiceLifetime = serviceLifetime;
    }

    public InjectionAttribute(Type serviceType, ServiceLifetime serviceLifetime)
    {
        ServiceType = serviceType;
        ServiceLifetime = serviceLifetime;
    }

    public Type? ServiceType { get; }

    public ServiceLifetime ServiceLifetime { get; }
}
