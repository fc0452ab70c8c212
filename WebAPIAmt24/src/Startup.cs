/*
 * Registers controllers with the data-store integration, a FISCHEDataContext bound to the "FISCHE"
 * connection settings from configuration, a scoped OzpufferService, and gzip compression, then
 * builds the request pipeline.
 */
using System.IO.Compression;
using DallaVo.Data.AspNetCore;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using RalmeLia.Data;
using RalmeLia.Data.AspNetCore;
using RalmeLia.Data.SqlServer;
using WebAPIAmt24.Services;
using WebAPIAmt24.Services.Impl;

namespace WebAPIAmt24;

public class Startup
{
    public Startup(IConfiguration configuration)
    {
        Configuration = configuration;
    }

    public IConfiguration Configuration { get; }

    public void ConfigureServices(IServiceCollection services)
    {
        services.AddControllers(m => m.UseCoreIntegrated());

        services.AddDataContext<FISCHEDataContext>(m => m.UseSqlServer(Configuration, "FISCHE"));

        // Scoped, so each request gets its own service instance.
        services.AddScoped<IOzpufferService, OzpufferService>();

        services.AddGzipCompression(CompressionLevel.Fastest);
    }

    public void Configure(IApplicationBuilder app, IWebHostEnvironment env)
    {
        if (env.IsDevelopment())
        {
            app.UseDeveloperExceptionPage();
        }

        // UseRouting has to come before UseAuthorization and UseEndpoints, so that the matched
        // endpoint is known when authorization and endpoint execution run.
        app.UseRouting();

        app.UseAuthorization();

        app.UseResponseCompression();

        app.UseDataWindow();

        app.UseEndpoints(endpoints =>
        {
            endpoints.MapControllers();
        });
    }
}
