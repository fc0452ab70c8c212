/*
 * Runs the project-configuration update against a copied sample solution and reads the rewritten
 * JSON and project files back to check them. Some tests go through the command-line entry point
 * and some through the resolved IUpdateConfigurationService. Each test takes its own fresh copy
 * from ServiceHost.CopySample, so no test sees another's edits. RunMain returns 0 on success and
 * -1 when the solution folder is missing, and the tests check that code first.
 */
using System.Text.Json.Nodes;
using PowerServer.Tools.Sdk;
using Xunit;

namespace PowerServer.NetBuild.Tests;

public class UpdateConfigurationTests
{
    /// <summary>
    /// Joins dir with the given path segments and parses that file; the null-forgiving operator
    /// assumes the file holds a JSON value, not the literal null.
    /// </summary>
    private static JsonNode ReadJson(string dir, params string[] path) =>
        JsonNode.Parse(File.ReadAllText(Path.Combine(dir, Path.Combine(path))))!;

    [Fact]
    public void Update_sets_url_database_configuration_and_target_framework()
    {
        var dir = ServiceHost.CopySample();

        // The DB config argument is the whole text of the sample's own dbconfig.json, passed as
        // one argument value.
        Assert.Equal(0, ServiceHost.RunMain("UpdateProjectConfig", "--SolutionDirectory", dir, "--ApplicationName", "app",
            "--IsUpdateAPIUrl", "true", "--APIUrl", "http://example.com:5099/api",
            "--IsUpdateDBConfig", "true", "--DBConfig", File.ReadAllText(Path.Combine(dir, "dbconfig.json")),
            "--IsUpdateTargetFramework", "true", "--TargetFramework", "net10.0"));

        var profile = ReadJson(dir, "ServerAPIs", "Properties", "launchSettings.json")["profiles"]!["ServerAPIs"]!;
        Assert.Equal("http://0.0.0.0:5099/", (string?)profile["applicationUrl"]);
        Assert.Equal("api/PowerServer", (string?)profile["launchUrl"]);
        Assert.Equal("/api", (string?)ReadJson(dir, "ServerAPIs", "Server.json")["pathbase"]);
        Assert.Equal("http://example.com:5099/api",
            (string?)ReadJson(dir, "UserExtensions", "Authentication", "Authentication.json")["Authentication"]!["Authority"]);

        var app = ReadJson(dir, "UserExtensions", "AppConfig", "AppConfig.json");
        var connection = app["Connections"]!["Default"]!["PB"]!;
        Assert.Equal("PostgreSql", (string?)connection["ConnectionType"]);
        Assert.Equal("127.0.0.1", (string?)connection["Host"]);
        Assert.Equal(5432, (int?)connection["Port"]);
        Assert.Equal("backend_test", (string?)connection["Database"]);
        // The application's sqlca transaction points at the cache named PB, the same key as the
        // Default connection read above.
        Assert.Equal("PB", (string?)app["Applications"]!["app"]!["CloudTransactions"]!["sqlca"]!["CacheName"]);

        Assert.Contains("<TargetFramework>net10.0</TargetFramework>", File.ReadAllText(Path.Combine(dir, "ServerAPIs", "ServerAPIs.csproj")));
    }

    [Fact]
    public async Task Update_writes_licence_code_and_package_references()
    {
        var dir = ServiceHost.CopySample();
        // Only the flagged parts are updated. The expected RalmeLia.Data.PostgreSql package
        // matches the PostgreSql connection type that the sample's dbconfig.json gave in the test
        // above.
        var options = new UpdateConfigurationOptions
        {
            SolutionDirectory = dir, DBConfig = File.ReadAllText(Path.Combine(dir, "dbconfig.json")),
            IsUpdateLicenseCode = true, LicenseCode = "CODE-123",
            IsUpdateDataProvider = true,
            IsUpdateLicensePsVersion = true, LicensePsVersion = "2.3.2",
        };

        Assert.True(await ServiceHost.Get<IUpdateConfigurationService>().UpdateConfigAsync(options, CancellationToken.None));

        Assert.Equal("CODE-123", (string?)ReadJson(dir, "ServerAPIs", "Server.json")["PowerServer"]!["LicenseCode"]);
        var project = File.ReadAllText(Path.Combine(dir, "ServerAPIs", "ServerAPIs.csproj"));
        Assert.Contains("<PackageReference Include=\"PowerServer.Api\" Version=\"2.3.2\" />", project);
        Assert.Contains("<PackageReference Include=\"RalmeLia.Data.PostgreSql\" Version=\"4.3.2\" />", project);
    }

    [Fact]
    public void The_test_project_of_a_custom_server_API_project_sits_beside_it()
    {
        // The test project takes the API folder's name with .Tests appended and sits in the same
        // parent folder; the trailing slash on /s/Apis/ does not end up in the name.
        var options = new UpdateConfigurationOptions { SolutionDirectory = "/s", ServerAPIsProjectDirectory = "/s/Apis/" };
        Assert.Equal("/s/Apis.Tests", options.GetServerAPIsTestProjectDirectory());
    }

    [Fact]
    public void Update_of_a_missing_solution_folder_fails()
    {
        // The missing folder lies inside a real sample copy, so only its absence makes the command
        // return -1.
        Assert.Equal(-1, ServiceHost.RunMain("UpdateProjectConfig", "--SolutionDirectory", Path.Combine(ServiceHost.CopySample(), "missing"),
            "--IsUpdateAPIUrl", "true", "--APIUrl", "http://localhost:5000/"));
    }
}
