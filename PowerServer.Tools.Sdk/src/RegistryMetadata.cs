/*
 * Immutable record of one ServiceBuilder registration: the marking attribute, the registered
 * service type and the implementing class.
 */
namespace PowerServer.Tools.Sdk;

public struct RegistryMetadata
{
    public RegistryMetadata(Attribute attribute, Type serviceType, Type implementType)
    {
        Attribute = attribute;
        ServiceType = serviceType;
        ImplementType = implementType;
    }

    public Attribute Attribute { get;}

    public Type ServiceType { get; }

    public Type ImplementType { get; }
}
