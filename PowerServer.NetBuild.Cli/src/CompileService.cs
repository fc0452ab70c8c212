using System.Diagnostics;
using Microsoft.Extensions.Logging;
using PowerServer.Tools.Sdk;

namespace PowerServer.NetBuild.Cli;

/// <summary>
/// Builds the solution in SolutionDirectory with "dotnet build", the extra arguments after it in
/// their order. The build's output goes to the log; its exit code decides the result.
/// </summary>
[Injection(typeof(ICompileService))]
class CompileService : ICompileService
{
    private readonly ILogger _logger;

    public CompileService(ILogger<CompileService> logger)
    {
        _logger = logger;
    }

    public async Task<bool> CompileAsync(CompileOptions options, CancellationToken cancellationToken)
    {
        // Windows installs dotnet under Program Files; elsewhere it is found on the PATH.
        var dotnet = PathUtil.GetDotNetPath();
        var startInfo = new ProcessStartInfo(File.Exists(dotnet) ? dotnet : "dotnet") {
            RedirectStandardOutput = true,
            RedirectStandardError = true,
            UseShellExecute = false,
        };
        // Given the folder, dotnet build takes the solution file in it, and fails when there is none.
        startInfo.ArgumentList.Add("build");
        startInfo.ArgumentList.Add(options.SolutionDirectory);
        foreach (var parameter in options.ExtraParameters) {
            startInfo.ArgumentList.Add(parameter);
        }

        using var process = new Process { StartInfo = startInfo };
        process.OutputDataReceived += (_, e) => { if (e.Data != null) _logger.LogInformation("{Line}", e.Data); };
        process.ErrorDataReceived += (_, e) => { if (e.Data != null) _logger.LogError("{Line}", e.Data); };
        process.Start();
        process.BeginOutputReadLine();
        process.BeginErrorReadLine();
        try {
            await process.WaitForExitAsync(cancellationToken);
        } catch (OperationCanceledException) {
            process.Kill(true);
            throw;
        }

        return process.ExitCode == 0;
    }
}
