using PowerServer.Api;
using PowerServer.Core;
using Microsoft.AspNetCore.Mvc.Formatters;
using System.Reflection;
using System.Text.Json.Serialization;
using Microsoft.AspNetCore.Http.Features;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Hosting;
using DallaVo.Data.AspNetCore;
using RalmeLia.Data.AspNetCore;

namespace Microsoft.Extensions.DependencyInjection
{
    /// <summary>
    /// PowerServer IOC container helper
    /// </summary>
    public static class ServiceCollectionExtensions
    {
        /// <summary>
        /// add PowerServer core services
        /// </summary>
        /// <param name="services"></param>
        /// <param name="configuration"></param>
        /// <param name="hostEnvironment"></param>
        /// <returns></returns>
        public static IServiceCollection AddPowerServerCore(this IServiceCollection services, IConfiguration configuration, IHostEnvironment hostEnvironment)
        {
            // add DataProvider
            AddDataProvider(services);
            // add the core's services and the hosted service that builds its container
            services.AddPowerServerCore(configuration);

            return services;
        }

        /// <summary>
        /// auto discovery DataProvider inheritor
        /// </summary>
        /// <param name="services"></param>
        private static void AddDataProvider(IServiceCollection services)
        {
            var entryAssembly = Assembly.GetEntryAssembly();
            if (entryAssembly != default)
            {
                foreach (var item in entryAssembly.ExportedTypes)
                {
                    if (item.GetCustomAttribute<DataProviderAttribute>() != null && item.IsClass && !item.IsAbstract)
                    {
                        services.AddSingleton(typeof(DataProvider), item) ;
                    }
                }
            }
        }
    }
}
