/*
 * Adds one request middleware that passes requests on a fixed set of API paths to a delegate
 * supplied by the caller, then continues the pipeline unless the response has already started.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using PowerServer.Core;

namespace Microsoft.AspNetCore.Builder
{
    public static class ApplicationBuilderExtensions
    {
        /// <summary>
        /// Paths are matched with Contains, so an entry anywhere in the path counts; both
        /// /x/api/check/y and /api/checkout reach the delegate.
        /// </summary>
        private static readonly IList<string> pbFilter = new List<string>() { "/api/pb/", "/api/pb/preview/", "/api/health/", "/api/mgt/", "/api/check", "/api/debug/" };
        /// <summary>
        /// Because this flag is static, builder.Use runs only on the first call in the process.
        /// Later calls only replace pbmiddleware, which the single registered middleware reads on
        /// each request.
        /// </summary>
        private static bool Subscribed = false;
        private static Func<HttpContext, Func<Task>, Task> pbmiddleware = null;
        public static IApplicationBuilder UsePowerServerManagementAPI(this IApplicationBuilder builder)
        {
            // The default delegate does nothing, so matched requests simply continue down the
            // pipeline.
            return UsePowerServerManagementAPI(builder, (context, next) => Task.CompletedTask);
        }
        public static IApplicationBuilder UsePowerServerManagementAPI(this IApplicationBuilder builder,Func<HttpContext,Func<Task>,Task> middleware)
        {
            pbmiddleware = middleware;
            if (!Subscribed)
            {
                Subscribed = true;
                builder.Use(async (context, next) =>
                  {
                      var checkActive = context.RequestServices.GetRequiredService<IStartupService>();
                      // When the startup service reports IsTransient, neither the delegate nor
                      // next runs, so the request ends here.
                      if (checkActive.IsTransient == false && pbFilter.Any(a=> context.Request.Path.ToString().Contains(a)))
                      {
                          await pbmiddleware.Invoke(context, next);
                      }
                      // If the delegate has already started writing the response, the request goes
                      // no further down the pipeline.
                      if (checkActive.IsTransient == false && !context.Response.HasStarted)
                      {
                          await next();
                      }
                  });
            }
            return builder;
        }
    }
}
