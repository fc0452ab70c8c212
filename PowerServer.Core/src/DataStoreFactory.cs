using DallaVo.Data;

using Microsoft.Extensions.Options;

using PowerServer.Core;

using PowerServer.Shared;

using RalmeLia.Data;

using System.Reflection;

/// <summary>
/// Builds the data stores the request handlers work on: a loaded DataWindow model by name, or a
/// dynamic DataWindow from its syntax or its SQL.
/// </summary>
[Injection(typeof(IDataStoreFactory))]
internal sealed class DataStoreFactory : IDataStoreFactory
{
    private readonly Lazy<bool> modelsLoaded;

    /// <summary>
    /// The application's DataWindow models are loaded once, on first use, from its model assemblies.
    /// </summary>
    public DataStoreFactory(IOptionsMonitor<ServerOptions> options)
    {
        modelsLoaded = new Lazy<bool>(() =>
        {
            DwModelManager.LoadDwModels(dataWindows => dataWindows.Assemblies = ModelAssemblies(options.CurrentValue));
            return true;
        });
    }

    /// <summary>
    /// The application's model assemblies, where its DataWindow models and embedded SQL are looked
    /// up: each one the server options name, the loaded one or else the file of that name beside the
    /// program (a name without one is skipped); all loaded assemblies when none is named.
    /// </summary>
    internal static IList<Assembly> ModelAssemblies(ServerOptions options)
    {
        var loaded = AppDomain.CurrentDomain.GetAssemblies();
        var names = options.AppModelsAssemblyNames ?? Array.Empty<string>();
        return names.Length == 0 ? loaded : names.Select(name =>
        {
            var path = Path.Combine(AppContext.BaseDirectory, name + ".dll");
            return loaded.FirstOrDefault(assembly => string.Equals(assembly.GetName().Name, name, StringComparison.OrdinalIgnoreCase))
                ?? (File.Exists(path) ? Assembly.LoadFrom(path) : null);
        }).Where(assembly => assembly is not null).ToList();
    }

    /// <summary>
    /// Of the models loaded under the name, the one in the namespace is taken, else the first; an
    /// unknown name throws the model manager's not-found error.
    /// </summary>
    public IDataStoreBase Create(string namespaceName, string dataObject)
    {
        _ = modelsLoaded.Value;
        if (DwModelManager.DataWindows.TryGetValue(dataObject, out var types) && types.Count > 0)
        {
            return new DataStore(types.FirstOrDefault(t => string.Equals(t.Namespace, namespaceName, StringComparison.OrdinalIgnoreCase)) ?? types[0]);
        }

        return new DataStore(dataObject);
    }

    /// <summary>
    /// A dynamic command is built from its syntax, or from its SQL when it has none; any other from
    /// its model name.
    /// </summary>
    public IDataStoreBase Create(SqlCommandBase command, DataContext context)
    {
        if (!command.IsDynamic())
        {
            var store = Create(command.GetNamespace(), command.GetDataObject());
            store.DataContext = context;
            return store;
        }

        var meta = string.IsNullOrWhiteSpace(command.GetDwSyntax())
            ? DwDynamicMetaFactory.GetDwMeta(command.GetSql(), context, command.GetSqlParameters())
            : new PowerScript.Bridge.DataObject(command.GetDwSyntax());
        return DataStore.Create(meta, context);
    }
}
