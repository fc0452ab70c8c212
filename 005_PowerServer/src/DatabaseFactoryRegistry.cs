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
        // ToDictionary throws if two providers claim the same DatabaseType; each lookup creates a
        // new provider instance.
        factories = items.ToDictionary(item => item.Attribute.DatabaseType, item => (Func<DatabaseProvider>)(() => item.GetService()));
    }
}
