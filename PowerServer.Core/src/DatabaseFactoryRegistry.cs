using PowerServer.Shared;
using System;
using System.Collections.Generic;
using System.Linq;

[Injection]
internal sealed class DatabaseFactoryRegistry
{
    private readonly IReadOnlyDictionary<RalmeLia.Data.DatabaseType, Func<DatabaseProvider>> factories;

    public DatabaseFactoryRegistry(IServiceRegistry registry)
    {
        // A null filter asks the registry for every DatabaseTypeAttribute-tagged provider.
        IEnumerable<RegistryItem<DatabaseTypeAttribute, DatabaseProvider>> items = registry.Select<DatabaseTypeAttribute, DatabaseProvider>(null);
        // Two providers claim SqlServer (the default value's and SqlServer's own); the first one
        // registered is kept. Each lookup creates a new provider instance.
        factories = items.GroupBy(item => item.Attribute.DatabaseType).ToDictionary(group => group.Key, group => (Func<DatabaseProvider>)(() => group.First().GetService()));
    }

    /// <summary>
    /// A new provider for the database type, or null when none is registered for it.
    /// </summary>
    public DatabaseProvider Get(RalmeLia.Data.DatabaseType databaseType)
        => factories.TryGetValue(databaseType, out var factory) ? factory() : null;
}
