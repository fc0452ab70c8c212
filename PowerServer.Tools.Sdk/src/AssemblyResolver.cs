/*
 * Loads assemblies from the files a subclass lists and helps the runtime find assemblies it cannot
 * locate. GetAssemblies loads each file, reusing a copy already in the domain, and records each
 * AssemblyResolverAttribute on those assemblies. OnAssemblyResolve is hooked up by the
 * constructor; it tries the recorded resolvers in turn, then a same-named .dll in the concrete
 * subclass's assembly folder. Failures are swallowed, so one bad file or resolver does not stop
 * the rest.
 */
using System.Reflection;

namespace PowerServer.Tools.Sdk;

public abstract class AssemblyResolver : IAssemblyResolver
{
    private readonly IDictionary<Type, IAssemblyResolver> _resolvers = new Dictionary<Type, IAssemblyResolver>();
    private readonly string _appRunDir;

    public AssemblyResolver()
    {
        // The handler is attached to a process-wide event, and each new instance adds another
        // handler.
        AppDomain.CurrentDomain.AssemblyResolve += OnAssemblyResolve;
        _appRunDir = Path.GetDirectoryName(GetType().Assembly.Location)!;
    }

    public virtual IReadOnlyList<Assembly> GetAssemblies(string assemblySearchDir)
    {
        var list = new List<Assembly>();
        var assemblyFiles = this.GetAssemblyFiles(assemblySearchDir);
        var loadedAssemblies = AppDomain.CurrentDomain.GetAssemblies();
        foreach (var path in assemblyFiles)
        {
            try
            {

                // IsDynamic is checked first so Location is only read on file-loaded assemblies.
                // The case-insensitive path match avoids a second LoadFrom of a file the domain
                // already holds.
                var assembly = loadedAssemblies.FirstOrDefault(x => x.IsDynamic == false
                                    && !string.IsNullOrWhiteSpace(x.Location)
                                    && x.Location.Equals(path, StringComparison.OrdinalIgnoreCase));
                if (assembly == null) assembly = Assembly.LoadFrom(path);

                foreach (var resolverAttribute in assembly.GetCustomAttributes<AssemblyResolverAttribute>())
                {
                    // Keyed by the attribute's concrete type, so only the first instance of each
                    // attribute class is kept, even across assemblies.
                    if (!_resolvers.ContainsKey(resolverAttribute.GetType()))
                    {
                        _resolvers.Add(resolverAttribute.GetType(), resolverAttribute);
                    }
                }

                if (!list.Contains(assembly)) list.Add(assembly);
            }
            catch (Exception)
            {
            }
        }

        return list;
    }

    public bool TryGetAssembly(AssemblyResolveEventArgs e, out Assembly? assembly)
    {
        assembly = null;
        return false;
    }

    protected abstract IReadOnlyList<string> GetAssemblyFiles(string assemblySearchDir);

    protected virtual Assembly? OnAssemblyResolve(object? sender, ResolveEventArgs args)
    {
        var e = new AssemblyResolveEventArgs(args);
        foreach (var (_, value) in _resolvers)
        {
            try
            {
                if (value.TryGetAssembly(e, out var assembly))
                {
                    return assembly;
                }
            }
            catch (Exception)
            {
                continue;
            }
        }

        // Only the top level of the run directory is searched, for the simple name plus .dll; if
        // that load fails, null is returned.
        var files = Directory.GetFileSystemEntries(_appRunDir, $"{e.AssemblyName.Name}.dll", SearchOption.TopDirectoryOnly);
        if (files.Length > 0)
        {
            try
            {
                return Assembly.LoadFrom(files[0]);
            }
            catch (Exception)
            {
            }
        }

        return null;
    }
}
