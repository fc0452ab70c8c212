using System.Diagnostics;
using Xunit;
using static PowerServer.Api.Tests.ApiHost;

namespace PowerServer.Api.Tests;

/// <summary>
/// The licence and tamper-proof checks: the program's own start stops on its licence check, and a
/// client's files are not verified.
/// </summary>
public class LicenceTests
{
    [Fact]
    public async Task ProgramStart_StopsOnTheLicenceCheck()
    {
        // ServerAPIs as its start command runs it, from its settings beside it; the licence server it
        // reports to is the stand-in of its settings (tests/start-db.sh), which refuses.
        var start = new ProcessStartInfo("dotnet", "ServerAPIs.dll")
        {
            WorkingDirectory = AppContext.BaseDirectory,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
            Environment = { ["ASPNETCORE_URLS"] = "http://127.0.0.1:0" },
        };
        using var process = Process.Start(start);
        var output = process.StandardOutput.ReadToEndAsync();
        var errors = process.StandardError.ReadToEndAsync();
        await process.WaitForExitAsync(new CancellationTokenSource(TimeSpan.FromSeconds(90)).Token);

        Assert.NotEqual(0, process.ExitCode);
        var log = await output + await errors;
        Assert.Contains("Shut down service", log);
        Assert.Contains("127.0.0.1:5098/-1034316759/v3/HealthCheck/CreateErrorLog", log);
        Assert.Contains("- 403", log);
        Assert.Contains("Application is shutting down", log);
    }

    [Fact]
    public async Task TamperProofValidation_IsRefused()
    {
        var answer = await PostAsync("ValidationData", new { data = Convert.ToBase64String(new byte[] { 1, 2, 3 }), random = "srv" });
        Assert.StartsWith("VerificationData Exception:", answer.GetValue<string>());

        Assert.Null(await PostAsync("Verify", new { program = Convert.ToBase64String(new byte[] { 1, 2, 3 }) }));
    }
}
