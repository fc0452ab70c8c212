/*
 * Registers the core services in the host container and builds a second, inner service provider
 * that holds the framework's own services. The hosted-service factory runs when the host resolves
 * its hosted services. It builds the inner container from the assembly scan and the module and
 * feature registrations, forwards host singletons into it, and stores the result in the static
 * RootServiceProvider. The host registrations for the server service, validation client, HMAC
 * handler and health check resolve through that static provider. RegistryHostedService starts the
 * inner container's hosted services in ascending order and stops them in reverse, collecting
 * failures.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using Microsoft.Extensions.Diagnostics.HealthChecks;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using PowerServer.Shared;

namespace PowerServer.Core;

/// <summary>
/// 选项服务扩展工具。
/// </summary>
public static class ServiceCollectionExtensions
{
   /// <summary>
   /// Root of the inner container. It stays null until the hosted-service factory has run, and all
   /// four forwarding registrations at the end of AddPowerServerCore read it.
   /// </summary>
   internal static IServiceProvider RootServiceProvider;

   /// <summary>
   /// 添加相关服务。
   /// </summary>
   /// <param name="services"><see cref="IServiceCollection"/> 实例。</param>
   /// <param name="configuration"><see cref="IConfiguration"/> 实例。</param>
   /// <returns><see cref="IServiceCollection"/> 实例。</returns>
   public static IServiceCollection AddPowerServerCore(this IServiceCollection services, IConfiguration configuration)
   {
       // 添加服务承载
       services.AddHostedService(serviceProvider =>
       {
           // This runs when the host resolves its hosted services, not when AddPowerServerCore is
           // called, so the inner container is built at host start.
           var serviceBuilder = new ServiceBuilder();

           // 添加框架服务
           serviceBuilder.AddServices(typeof(ServiceCollectionExtensions).Assembly);

           // 注册模块服务
           ModuleRegistrar.AddObjectDataSupport(serviceBuilder.Services);

           // 注册功能服务
           FeatureRegistrar.AddDataAccessSupport(serviceBuilder.Services);

           // 单列注入日志管理器
           serviceBuilder.Services.AddSingleton(typeof(ILogger<>), typeof(Logger<>));

           // 配置静态服务提供器
           serviceBuilder.Services.AddSingleton(_ => serviceProvider.GetRequiredService<IConfiguration>());
           // Each lambda captures the host provider, so the inner container hands out the host's
           // existing instance instead of building its own.
           serviceBuilder.Services.AddSingleton(_ => serviceProvider.GetRequiredService<ILoggerFactory>());
           serviceBuilder.Services.AddSingleton(_ => serviceProvider.GetRequiredService<IHostEnvironment>());
           serviceBuilder.Services.AddSingleton(_ => serviceProvider.GetRequiredService<IHostApplicationLifetime>());
           serviceBuilder.Services.AddSingleton(_ => serviceProvider.GetRequiredService<IPowerServerHostingService>());
           serviceBuilder.Services.AddSingleton(_ => serviceProvider.GetRequiredService<IPowerServerConfigurationProvider>());
           // The inner services get the host's options monitors, so they see the bindings
           // configured further down and any reloads.
           serviceBuilder.Services.AddSingleton(_ => serviceProvider.GetRequiredService<IOptionsMonitor<PowerServerOptions>>());
           serviceBuilder.Services.AddSingleton(_ => serviceProvider.GetRequiredService<IOptionsMonitor<ServerOptions>>());
           // The server status is registered in the host container below; the inner container shares
           // that instance.
           serviceBuilder.Services.AddSingleton(_ => serviceProvider.GetRequiredService<ServerStatusState>());
           // The data providers the host registers make the data contexts.
           serviceBuilder.Services.AddSingleton(_ => serviceProvider.GetServices<DataProvider>());

           // 生成服务提供器
           RootServiceProvider = serviceBuilder.Build();

           // 注册进程退出事件
           RegisterProcessExitHandler();

           // The inner provider is already stored in RootServiceProvider at this point, so the
           // registry lookup in the constructor resolves from the finished container.
           return new RegistryHostedService(RootServiceProvider);
       });

       // TryAdd keeps a ServerStatusState registered earlier by the application, and the inner
       // container forwards whichever instance the host resolves.
       services.TryAddSingleton<ServerStatusState>();

       // 添加服务器服务配置
       services.Configure<PowerServerOptions>(configuration.GetSection(nameof(PowerServer)));
       // PowerServerOptions binds the whole "PowerServer" section, since nameof(PowerServer)
       // yields that name. ServerOptions binds only its "Server" subsection.
       services.Configure<ServerOptions>(options => configuration.GetSection("PowerServer:Server").Bind(options));

       // 添加服务器服务
       services.AddScoped(_ => RootServiceProvider.GetRequiredService<IPowerServerService>());

       // 添加 Web 服务验证客户端服务
       services.AddScoped(_ => RootServiceProvider.GetRequiredService<IPowerServerValidationClient>());

       // 添加 HMAC 服务处理器
       services.AddSingleton(_ => RootServiceProvider.GetRequiredService<IHmacHandler>());

       // 添加监控检查服务
       services.AddSingleton(_ => RootServiceProvider.GetRequiredService<HealthCheckService>());

       return services;
   }

   /// <summary>
   /// 注册进程退出事件。
   /// </summary>
   private static void RegisterProcessExitHandler()
   {
       try
       {
           // 添加核心服务进程退出事件
           AppDomain.CurrentDomain.ProcessExit += (sender, args) =>
           {
           };
       }
       catch (Exception ex)
       {
           // 记录警告日志
           RootServiceProvider?.GetService<ILoggerFactory>()
               ?.CreateLogger(nameof(PowerServer))
               ?.LogWarning("添加核心服务进程退出事件失败：" + ex.Message);
       }
   }

   /// <summary>
   /// PowerServer 托管类。
   /// </summary>
   private sealed class RegistryHostedService : IHostedService
   {
       /// <summary>
       /// Materialized once with ToArray, so start and stop see the same fixed set.
       /// </summary>
       private readonly IEnumerable<IHostedService> hostedServices;
       public RegistryHostedService(IServiceProvider serviceProvider)
       {
           // OrderBy is stable, so entries with equal Order keep their registry order. For
           // example, Orders 5, 1, 3 start as 1, 3, 5.
           hostedServices = serviceProvider.GetRequiredService<IServiceRegistry>().Select<RegistryOrderAttribute, IHostedService>(null)
               .OrderBy(u => u.Attribute.Order)
               .Select(u => u.GetService())
               .ToArray();
       }

       /// <summary>
       /// 启动任务。
       /// </summary>
       /// <param name="cancellationToken"></param>
       /// <returns></returns>
       public async Task StartAsync(CancellationToken cancellationToken)
       {
           foreach (var hostedService in hostedServices)
           {
               // Each start is awaited before the next one. An exception ends the loop, so later
               // services are not started.
               await hostedService.StartAsync(cancellationToken);
           }
       }

       /// <summary>
       /// 停止任务。
       /// </summary>
       /// <param name="cancellationToken"></param>
       /// <returns></returns>
       public async Task StopAsync(CancellationToken cancellationToken)
       {
           // This list is allocated only when a stop fails.
           List<Exception> exceptions = null;
           foreach (var hostedService in hostedServices.Reverse())
           {
               // Stopped in reverse Index order, so dependents stop before the services they use.
               try
               {
                   // A failing stop is recorded and does not skip the services after it.
                   await hostedService.StopAsync(cancellationToken);
               }
               catch (Exception ex)
               {
                   (exceptions ??= new List<Exception>()).Add(ex);
               }
           }

           if (exceptions != null)
           {
               // This is thrown only after every service has had its StopAsync call.
               throw new AggregateException(exceptions);
           }
       }
   }
}
