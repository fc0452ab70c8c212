/*
 * Keeps the data context it is given and a logger created from the logger factory; a null factory
 * leaves the logger null. The configuration name is resolved once for each instance.
 */
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Configuration;
using RalmeLia.Data;

internal sealed class ApplicationConfigurationProvider
{
    private readonly string securityConfigurationName = StringResolver.Resolve(-1034297181);

    private readonly Microsoft.Extensions.Logging.ILogger logger;
    private readonly DataContext ctx;
    public ApplicationConfigurationProvider(DataContext ctx, ILoggerFactory loggerFactory)
    {
        this.ctx = ctx;
        this.logger = loggerFactory?.CreateLogger<ApplicationConfigurationProvider>();
    }
}
