using System.IO.Compression;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.ResponseCompression;
using Microsoft.Extensions.DependencyInjection;

namespace RalmeLia.Data.AspNetCore;

public static class ServiceCollectionExtensions
{
    /// <summary>
    /// Registers a data context, one a request (scope), built on the options that the configure
    /// function returns, e.g. <c>m =&gt; m.UseSqlServer(Configuration, "name")</c>. The providers'
    /// Use... extensions build fresh options and ignore the ones they are called on, so the
    /// function is handed none. The options are built once, at the first request for them.
    /// </summary>
    public static IServiceCollection AddDataContext<TContext>(this IServiceCollection services,
        Func<IDataContextOptions<TContext>, IDataContextOptions<TContext>> configure)
        where TContext : DataContext
    {
        services.AddSingleton(_ => configure(null));
        services.AddScoped<TContext>();
        return services;
    }

    /// <summary>
    /// Response compression by gzip at the given level; the app turns it on with
    /// UseResponseCompression.
    /// </summary>
    public static IServiceCollection AddGzipCompression(this IServiceCollection services, CompressionLevel level)
    {
        services.Configure<GzipCompressionProviderOptions>(m => m.Level = level);
        services.AddResponseCompression(m => m.Providers.Add<GzipCompressionProvider>());
        return services;
    }
}
