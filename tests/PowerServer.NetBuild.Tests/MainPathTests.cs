using Xunit;

namespace PowerServer.NetBuild.Tests;

/// <summary>
/// Runs the command line's Main with the services of 016 and 017 beside it, as the README's commands
/// do.
/// </summary>
public class MainPathTests
{
    private static int Run(params string[] args)
    {
        var main = System.Reflection.Assembly.Load("PowerServer.NetBuild.Cli").EntryPoint!;
        return (int)main.Invoke(null, new object[] { args })!;
    }

    [Fact]
    public void ESqlExport_writes_the_class_of_the_embedded_sql()
    {
        var dir = ServiceHost.CopySample();

        Assert.Equal(0, Run("ESqlExport", "--SolutionDirectory", dir, "--ApplicationName", "app",
            "--Namespace", "Demo", "--ESqlFile", Path.Combine(dir, "orders.est")));

        var code = File.ReadAllText(Path.Combine(dir, "AppModels", "app", "ESql", "Demo_orders.cs"));
        Assert.Contains("public static string DeleteOrder = \"DELETE FROM orders WHERE id = :id\";", code);
    }

    [Fact]
    public void UpdateProjectConfig_updates_url_database_and_target_framework()
    {
        var dir = ServiceHost.CopySample();

        Assert.Equal(0, Run("UpdateProjectConfig", "--SolutionDirectory", dir, "--ApplicationName", "app",
            "--IsUpdateAPIUrl", "true", "--APIUrl", "http://localhost:5099/api",
            "--IsUpdateDBConfig", "true", "--DBConfig", File.ReadAllText(Path.Combine(dir, "dbconfig.json")),
            "--IsUpdateTargetFramework", "true", "--TargetFramework", "net10.0"));

        Assert.Contains("\"pathbase\": \"/api\"", File.ReadAllText(Path.Combine(dir, "ServerAPIs", "Server.json")));
        Assert.Contains("\"Database\": \"backend_test\"", File.ReadAllText(Path.Combine(dir, "UserExtensions", "AppConfig", "AppConfig.json")));
        Assert.Contains("<TargetFramework>net10.0</TargetFramework>", File.ReadAllText(Path.Combine(dir, "ServerAPIs", "ServerAPIs.csproj")));
    }

    [Fact]
    public void UpdateProjectConfig_of_a_missing_solution_folder_fails()
    {
        Assert.Equal(-1, Run("UpdateProjectConfig", "--SolutionDirectory", Path.Combine(ServiceHost.CopySample(), "missing"),
            "--IsUpdateAPIUrl", "true", "--APIUrl", "http://localhost:5000/"));
    }
}
