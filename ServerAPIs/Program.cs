using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using PowerServer.Core;

namespace ServerAPIs;

public class Program
{
    public static void Main(string[] args)
    {
        CreateHostBuilder(args).Build().Run();
    }

    /// <summary>
    /// The host of PowerServer.Api: its defaults read the settings files of this folder and add the
    /// core's services and the controllers; the data providers of this assembly make the data contexts.
    /// </summary>
    public static IHostBuilder CreateHostBuilder(string[] args) =>
        Host.CreateDefaultBuilder(args).ConfigurePowerServerHostDefaults(web => web.UseStartup<Startup>());
}

public class Startup
{
    public Startup(IConfiguration configuration, IWebHostEnvironment environment)
    {
        Configuration = configuration;
        Environment = environment;
    }

    public IConfiguration Configuration { get; }

    public IWebHostEnvironment Environment { get; }

    public void ConfigureServices(IServiceCollection services)
    {
        // The applications and their connections, from AppConfig.json of the AppConfig folder, the
        // file that UpdateProjectConfig writes.
        services.AddAppConfigFromFileSystem(options =>
        {
            options.AppConfigDirectory = "AppConfig";
            options.HostingEnvironment = Environment;
            options.Configuration = Configuration;
            options.ProviderFactory = (path, arguments) => new FileSystemConfigurationProvider(Path.Combine(Path.GetDirectoryName(path), "AppConfig.json"), arguments);
        });
    }

    public void Configure(IApplicationBuilder app)
    {
        app.UsePowerServerCore(Configuration, Environment);
        app.UseRouting();
        app.UseAuthentication();
        app.UseAuthorization();
        app.UseResponseCompression();
        app.UseEndpoints(endpoints => endpoints.MapControllers());
    }
}
