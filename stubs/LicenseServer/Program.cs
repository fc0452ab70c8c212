// Stand-in for the licence server that the server's licence clients call (LicenseServerClient in
// PowerServer.Core): the real one can't be had here. It refuses every request, whatever its path or
// content: 403 with a reply that reports no success, in the shape the licence clients read.
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

var app = WebApplication.CreateBuilder(args).Build();

app.Run(async context =>
{
    context.Response.StatusCode = StatusCodes.Status403Forbidden;
    await context.Response.WriteAsJsonAsync(new { Succeeded = false, ErrorCode = 403, ErrorMessage = "The licence server stand-in refuses every licence." });
});

app.Run();
