using System.Text.Json;
using Xunit;

namespace PowerServer.NetBuild.Cli.Tests;

/// <summary>
/// Runs the program's Main as the command line does, capturing standard output. Console redirection
/// is process-wide, so these tests share one collection and never run in parallel.
/// </summary>
[Collection("Console")]
public class CommandLineTests
{
    /// <summary>
    /// Console.SetOut affects the whole process, which is why this class sits in the "Console"
    /// collection and never runs beside another test that writes to the console.
    /// </summary>
    static (int ExitCode, string Output) Run(params string[] args)
    {
        // The real writer is kept so the finally block can restore it even when Main throws;
        // otherwise later tests would write into this test's StringWriter.
        var original = Console.Out;
        var writer = new StringWriter();
        Console.SetOut(writer);
        try {
            // Main is reached through the assembly's entry point, with the arguments passed as its
            // single string[] parameter. The cast requires Main to return int.
            var exitCode = (int)typeof(Program).Assembly.EntryPoint!.Invoke(null, new object[] { args })!;
            return (exitCode, writer.ToString());
        } finally {
            Console.SetOut(original);
        }
    }

    [Fact]
    public void SupportFrameworks_PrintsTheSupportedFrameworks()
    {
        var (exitCode, output) = Run("SupportFrameworks");

        Assert.Equal(0, exitCode);
        var root = JsonDocument.Parse(output).RootElement;
        Assert.True(root.GetProperty("IsSuccess").GetBoolean());
        // Assert.Equal on sequences compares element by element, so the order in which the
        // frameworks are printed matters as well as the set.
        Assert.Equal(new[] { "net6.0", "net5.0", "netcoreapp3.1" },
            root.GetProperty("SupportTargetFrameworks").EnumerateArray().Select(m => m.GetProperty("Name").GetString()));
    }

    [Theory]
    [InlineData("net5.0", ".NET 5.0")]
    [InlineData(null, null)]
    public void ProjectProperty_PrintsTheTargetFrameworkOrTheMissingFile(string? targetFramework, string? displayName)
    {
        var solutionDirectory = Directory.CreateTempSubdirectory().FullName;
        var projectDirectory = Path.Combine(solutionDirectory, "ServerAPIs");
        if (targetFramework != null) {
            Directory.CreateDirectory(projectDirectory);
            File.WriteAllText(Path.Combine(projectDirectory, "ServerAPIs.csproj"),
                $"<Project Sdk=\"Microsoft.NET.Sdk.Web\"><PropertyGroup><TargetFramework>{targetFramework}</TargetFramework></PropertyGroup></Project>");
        }

        var (exitCode, output) = Run("ProjectProperty", "--solutiondirectory", solutionDirectory);

        Assert.Equal(0, exitCode);
        var root = JsonDocument.Parse(output).RootElement;
        if (targetFramework != null) {
            Assert.Equal(targetFramework, root.GetProperty("TargetFramework").GetProperty("Name").GetString());
            Assert.Equal(displayName, root.GetProperty("TargetFramework").GetProperty("DisplayName").GetString());
            Assert.Equal("", root.GetProperty("ErrorMessage").GetString());
        } else {
            Assert.Equal(string.Format(Lang.PROJECTFILENOTFOUND_EXCEPTION, projectDirectory), root.GetProperty("ErrorMessage").GetString());
        }
    }

    [Theory]
    [InlineData("Bogus")]
    [InlineData("ProjectProperty", "--SolutionDirectory")]
    public void BadCommandLine_PrintsTheErrorAndFails(params string[] args)
    {
        var (exitCode, output) = Run(args);

        Assert.Equal(-1, exitCode);
        Assert.StartsWith("E ", output);
    }

    [Fact]
    public void GenerateSolution_ThenCompile_BuildsTheNewSolution()
    {
        var solutionDirectory = Path.Combine(Directory.CreateTempSubdirectory().FullName, "Demo");

        // The expected output path contains Release, so the "-c Release" after "--" has to reach
        // the build.
        var (exitCode, _) = Run("GenerateSolution", "Compile", "--SolutionDirectory", solutionDirectory, "--SolutionName", "Demo", "--", "-c", "Release");

        Assert.Equal(0, exitCode);
        Assert.True(File.Exists(Path.Combine(solutionDirectory, "Demo.sln")));
        // The path holds both the configuration and the target framework, so both must match what
        // the generated project builds with.
        Assert.True(File.Exists(Path.Combine(solutionDirectory, "ServerAPIs", "bin", "Release", "net10.0", "AppModels.dll")));
    }

    [Fact]
    public void Compile_OfAFolderWithoutSolution_Fails()
    {
        var (exitCode, _) = Run("Compile", "--SolutionDirectory", Directory.CreateTempSubdirectory().FullName);

        Assert.Equal(-1, exitCode);
    }
}
