using Microsoft.Extensions.DependencyInjection;

namespace PowerServer.Tools.Sdk;

/// <summary>
/// Marks a database connector provider. ServiceBuilder registers the class as itself and records it,
/// so that the registry can select the connectors by database type, in Order.
/// </summary>
public class DBConfigProviderAttribute : RegistryAttribute
{
    public DBConfigProviderAttribute(string databaseType, ServiceLifetime serviceLifetime) : base(serviceLifetime)
    {
        DatabaseType = databaseType;
    }

    /// <summary>
    /// The database type the connector serves, e.g. "PostgreSql".
    /// </summary>
    public string DatabaseType { get; }

    /// <summary>
    /// The connectors' order of precedence; the lowest comes first.
    /// </summary>
    public int Order { get; set; }
}
