using Microsoft.Extensions.DependencyInjection;

namespace PowerServer.Core;

/// <summary>
/// Module services of the inner container: the health checks behind HealthCheckService.
/// </summary>
internal static class ModuleRegistrar
{
    public static void AddObjectDataSupport(IServiceCollection services)
    {
        services.AddHealthChecks()
            .AddCheck<AddressHealthCheck>(nameof(AddressHealthCheck))
            .AddCheck<AuthenticationHealthCheck>(nameof(AuthenticationHealthCheck))
            .AddCheck<ConfigurationHealthCheck>(nameof(ConfigurationHealthCheck))
            .AddCheck<ConfigurationHealthCheck2>(nameof(ConfigurationHealthCheck2))
            .AddCheck<ConnectionHealthCheck>(nameof(ConnectionHealthCheck))
            .AddCheck<EmailConfigurationHealthCheck>(nameof(EmailConfigurationHealthCheck))
            .AddCheck<EmailHealthCheck>(nameof(EmailHealthCheck))
            .AddCheck<LicenseHealthCheck>(nameof(LicenseHealthCheck))
            .AddCheck<PowerServerHealthCheck>(nameof(PowerServerHealthCheck))
            .AddCheck<SensitiveDataHealthCheck>(nameof(SensitiveDataHealthCheck))
            .AddCheck<ServiceHealthCheck>(nameof(ServiceHealthCheck))
            .AddCheck<ServiceHealthCheck2>(nameof(ServiceHealthCheck2));
    }
}

/// <summary>
/// Feature services of the inner container: the HttpClient the licence server client takes. The
/// licence server's addresses are relative to the base address that the setting
/// PowerServer:LicenseServerAddress gives.
/// </summary>
internal static class FeatureRegistrar
{
    public static void AddDataAccessSupport(IServiceCollection services)
    {
        services.AddHttpClient(string.Empty, (provider, client) =>
        {
            var address = provider.GetRequiredService<Microsoft.Extensions.Configuration.IConfiguration>()[$"{PowerServerOptions.Position}:LicenseServerAddress"];
            if (!string.IsNullOrWhiteSpace(address)) client.BaseAddress = new System.Uri(address);
        });
        services.AddTransient(sp => sp.GetRequiredService<System.Net.Http.IHttpClientFactory>().CreateClient());
    }
}
