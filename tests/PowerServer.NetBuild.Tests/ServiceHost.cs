using Microsoft.Extensions.DependencyInjection;
using PowerServer.Tools.Sdk;

namespace PowerServer.NetBuild.Tests;

internal static class ServiceHost
{
    /// <summary>
    /// Resolves a tool service the way the command line's host does: logging, the T4 generator and
    /// the [Injection] classes of every PowerServer.*.dll beside the program.
    /// </summary>
    public static T Get<T>() where T : notnull
    {
        var builder = new ServiceBuilder();
        builder.Services.AddLogging();
        builder.Services.AddSingleton<IT4TemplateGenerator, T4TemplateGenerator>();
        foreach (var file in Directory.GetFiles(AppContext.BaseDirectory, "PowerServer.*.dll"))
        {
            builder.AddServices(System.Reflection.Assembly.LoadFrom(file));
        }

        return builder.Build().GetRequiredService<T>();
    }

    /// <summary>
    /// Runs the command line's Main with the ESqlExport and UpdateConfiguration services beside it, as the README's
    /// commands do, and gives its exit code.
    /// </summary>
    public static int RunMain(params string[] args)
    {
        var main = System.Reflection.Assembly.Load("PowerServer.NetBuild.Cli").EntryPoint!;
        return (int)main.Invoke(null, new object[] { args })!;
    }

    /// <summary>
    /// A fresh copy of tests/samples/netbuild: a small server solution, its database configuration
    /// (dbconfig.json) and an embedded SQL file (orders.est).
    /// </summary>
    public static string CopySample()
    {
        var source = Path.Combine(AppContext.BaseDirectory, "samples");
        var target = Directory.CreateTempSubdirectory("netbuild-").FullName;
        foreach (var file in Directory.GetFiles(source, "*", SearchOption.AllDirectories))
        {
            var copy = Path.Combine(target, Path.GetRelativePath(source, file));
            Directory.CreateDirectory(Path.GetDirectoryName(copy)!);
            File.Copy(file, copy);
        }

        return target;
    }
}
