/*
 * Sets up a web host for PowerServer. It layers extra JSON configuration files into the host
 * configuration and registers the core services, MVC controllers with PowerServer formatters and
 * JSON settings, cookie authentication, two authorization policies with the handler that can waive
 * them, response compression and raised request-size limits. It then applies the caller's web
 * settings through ConfigureWebHostDefaults. The policy names registered here are the same strings
 * PowerServerAuthorizationHandler checks, so renaming one side breaks the waiver.
 */
using PowerServer.Api;
using PowerServer.Core;
using System;
using System.IO;
using System.Linq;
using Microsoft.AspNetCore.Http.Features;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.ResponseCompression;
using System.IO.Compression;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Formatters;
using System.Text.Json.Serialization;
using DallaVo.Data.AspNetCore;
using RalmeLia.Data.AspNetCore;
using System.Diagnostics.CodeAnalysis;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.AspNetCore.Diagnostics;

namespace Microsoft.Extensions.Hosting
{
    /// <summary>
    /// PowerServer IOC extension
    /// </summary>
    public static class HostBuilderExtensions
    {
        /// <summary>
        /// init PowerServer host env variable
        /// </summary>
        /// <param name="hostBuilder"></param>
        /// <param name="configure"></param>
        /// <returns></returns>
        public static IHostBuilder ConfigurePowerServerHostDefaults(this IHostBuilder hostBuilder, Action<IWebHostBuilder> configure)
        {
            hostBuilder.ConfigureWebHost(webBuilder =>
               {
                   webBuilder.ConfigureAppConfiguration((context, builder) =>
                   {
                       var environment = context.HostingEnvironment.EnvironmentName;

                       // Every file is optional and reloaded on change. Within this list a later
                       // file overrides an earlier one, so each environment file overrides its
                       // base file; for example, in Development, UserConfig.Development.json
                       // overrides UserConfig.json.
                       var newBuilder = new ConfigurationBuilder()
                           .AddJsonFile($"Server.json", true, true)
                           .AddJsonFile(Path.Combine(AppContext.BaseDirectory, $"UserConfig.json") ?? "", true, true)
                           .AddJsonFile(Path.Combine(AppContext.BaseDirectory, $"UserConfig.{environment}.json") ?? "", true, true)
                           .AddJsonFile(Path.Combine(AppContext.BaseDirectory, $"AppConfig/AppConfig.json") ?? "", true, true)
                           .AddJsonFile(Path.Combine(AppContext.BaseDirectory, $"AppConfig/AppConfig.{environment}.json") ?? "", true, true)
                           .AddJsonFile(Path.Combine(AppContext.BaseDirectory, $"Authentication/Authentication.json") ?? "", true, true)
                           .AddJsonFile(Path.Combine(AppContext.BaseDirectory, $"Authentication/Authentication.{environment}.json") ?? "", true, true)
                           .AddJsonFile(Path.Combine(AppContext.BaseDirectory, $"HealthChecks/HealthChecks.json") ?? "", true, true)
                           .AddJsonFile(Path.Combine(AppContext.BaseDirectory, $"HealthChecks/HealthChecks.{environment}.json") ?? "", true, true)
                           .AddJsonFile(Path.Combine(AppContext.BaseDirectory, $"Logging/Logging.json") ?? "", true, true)
                           .AddJsonFile(Path.Combine(AppContext.BaseDirectory, $"Logging/Logging.{environment}.json") ?? "", true, true)
                           .AddJsonFile(Path.Combine(AppContext.BaseDirectory, $"OpenAPI/OpenAPI.json") ?? "", true, true)
                           .AddJsonFile(Path.Combine(AppContext.BaseDirectory, $"OpenAPI/OpenAPI.{environment}.json") ?? "", true, true);

                       //make new config into current configurationbuilder
                       var source = builder.Sources.FirstOrDefault(x => x is FileConfigurationSource f && f.Path == "appsettings.json");
                       // The path must equal appsettings.json exactly; if no such source exists
                       // yet, the new sources go to the front and get the lowest precedence.
                       var index = source != default ? builder.Sources.IndexOf(source) : 0;

                       foreach (var item in newBuilder.Sources)
                       {
                           // Inserting with a rising index keeps the list order and places every
                           // new file before appsettings.json, so appsettings.json and any source
                           // after it override these files.
                           builder.Sources.Insert(index++, item);
                       }
                   });

                   webBuilder.ConfigureServices((context, services) =>
                   {
                       services.AddPowerServerCore(context.Configuration, context.HostingEnvironment);
                       // The output formatter is inserted at index 0 so MVC tries it before the
                       // default JSON formatter, while the form-data input formatter is appended
                       // after the built-in input formatters.
                       services.AddControllers(options =>
                            {
                                //add data provider
                                options.UseCoreIntegrated();
                                options.UsePowerBuilderIntegrated();
                                //add response formatter
                                options.OutputFormatters.Insert(0, new MergeRequestResultFormatter());
                                //add request formatter
                                options.InputFormatters.Add(new FormDataInputFormatter());
                            })
                            .AddJsonOptions(options =>
                            {
                                // IgnoreCycles writes null in place of a reference back to an
                                // object already being serialized instead of throwing; the next
                                // settings match property names case-insensitively on input and
                                // accept trailing commas.
                                options.JsonSerializerOptions.ReferenceHandler = ReferenceHandler.IgnoreCycles;
                                options.JsonSerializerOptions.PropertyNameCaseInsensitive = true;
                                options.JsonSerializerOptions.AllowTrailingCommas = true;
                                options.JsonSerializerOptions.PropertyNamingPolicy = new LowercaseContractResolver();
                                // Initial serializer buffer size in bytes, 16 KB.
                                options.JsonSerializerOptions.DefaultBufferSize = 16384;
                            });
                       // Every form limit is raised to int.MaxValue, so the form reader does not
                       // reject large multipart uploads or forms with many fields or headers.
                       services.Configure<FormOptions>(x =>
                       {
                           x.ValueLengthLimit = int.MaxValue;
                           x.MultipartBodyLengthLimit = int.MaxValue;
                           x.MemoryBufferThreshold = int.MaxValue;
                           x.BufferBodyLengthLimit = int.MaxValue;
                           x.ValueCountLimit = int.MaxValue;
                           x.MultipartHeadersCountLimit = int.MaxValue;
                           x.MultipartHeadersLengthLimit = int.MaxValue;
                       });

                       // Cookies is the default scheme, so the authenticated-user policies below
                       // are checked against the cookie identity.
                       services.AddAuthentication("Cookies")
                       .AddCookie("Cookies");
                       // A singleton lifetime fits because the handler holds only an
                       // IOptionsMonitor, which is itself a singleton.
                       services.AddSingleton<IAuthorizationHandler, PowerServerAuthorizationHandler>();
                       services.AddHttpContextAccessor();

                       services.AddSingleton<IPowerServerHostingService, PowerServerHostingService>();

                       services.AddAuthorization(options =>
                       {
                           options.AddPolicy("ServerAPIs", policy => { policy.RequireAuthenticatedUser(); });
                           options.AddPolicy("ManagementAPIs", policy => { policy.RequireAuthenticatedUser(); });
                       });

                       services.AddResponseCompression(m =>
                       {
                           m.EnableForHttps = true;
                           // Brotli is added before Gzip, so it is preferred when a client accepts
                           // both equally; both use the fastest level, and EnableForHttps also
                           // compresses HTTPS responses.
                           m.Providers.Add(new BrotliCompressionProvider(new BrotliCompressionProviderOptions()
                           {
                               Level = CompressionLevel.Fastest
                           }));
                           m.Providers.Add(new GzipCompressionProvider(new GzipCompressionProviderOptions()
                           {
                               Level = CompressionLevel.Fastest
                           }));
                       });
                   });
                   webBuilder.ConfigureKestrel(serverOptions =>
                   {
                       // int.MaxValue bytes is about 2 GB, matching the form limits above.
                       serverOptions.Limits.MaxRequestBodySize = int.MaxValue; // if don't set default value is: 30 MB
                   });
               });
            // Applies ASP.NET Core's default web host settings and then the caller's configure
            // delegate, after the ConfigureWebHost call above.
            hostBuilder.ConfigureWebHostDefaults(configure);

            return hostBuilder;
        }
    }
}
