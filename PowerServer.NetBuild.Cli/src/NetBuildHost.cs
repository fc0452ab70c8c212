using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

using PowerServer.Tools.Sdk;

namespace PowerServer.NetBuild.Cli;

/// <summary>
/// Holds the tool's services: the [Injection] classes of this assembly and of every PowerServer.*.dll
/// beside it, plus logging (to standard error, as standard output carries the JSON results) and the
/// T4 template generator.
/// </summary>
class NetBuildHost : IDisposable
{
    private readonly ServiceProvider _provider;

    public NetBuildHost()
    {
        var builder = new ServiceBuilder();
        builder.Services.AddLogging(logging => logging.AddConsole(m => m.LogToStandardErrorThreshold = LogLevel.Trace));
        builder.Services.AddSingleton<IT4TemplateGenerator, T4TemplateGenerator>();

        var self = typeof(NetBuildHost).Assembly;
        builder.AddServices(self);
        foreach (var assembly in new PluginAssemblyResolver().GetAssemblies(AppContext.BaseDirectory)) {
            if (assembly != self) {
                builder.AddServices(assembly);
            }
        }

        _provider = builder.Build();
    }

    public ICommand GetCommand(CommandType commandType)
    {
        var item = _provider.GetRequiredService<IServiceRegistry>().Select<CommandAttribute, ICommand>(m => m.CommandType == commandType).First();
        return item.GetService()!;
    }

    public void Dispose()
    {
        _provider.Dispose();
    }
}

/// <summary>
/// Finds the PowerServer.*.dll assemblies in the tool's directory.
/// </summary>
class PluginAssemblyResolver : AssemblyResolver
{
    protected override IReadOnlyList<string> GetAssemblyFiles(string assemblySearchDir)
    {
        return Directory.GetFiles(assemblySearchDir, "PowerServer.*.dll");
    }
}

/// <summary>
/// Registers an ICommand and names the CommandType it runs.
/// </summary>
[AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
class CommandAttribute : RegistryAttribute
{
    public CommandAttribute(CommandType commandType)
    {
        CommandType = commandType;
    }

    public CommandType CommandType { get; }
}
