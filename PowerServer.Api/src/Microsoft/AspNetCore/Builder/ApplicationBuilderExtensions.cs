/*
 * Wires PowerServer middleware into an ASP.NET Core pipeline. UsePowerServerCore adds three steps
 * in order: an optional path base read from configuration, the HMAC middleware, and a branch that
 * answers management-API requests with 403. Because the path base comes first, the later two see
 * the request path with that prefix already removed. UsePowerServerFileServer serves static files,
 * including default documents, from a wwwroot folder found above a ServerAPIs/bin build folder,
 * and adds nothing when no such folder is found.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Http.Features;
using Microsoft.Extensions.Hosting;
using PowerServer.Core;
using PowerServer.Api;
using System;
using System.IO;
using System.Net;
using Microsoft.Extensions.FileProviders;
using Microsoft.Extensions.FileProviders.Physical;
using Microsoft.AspNetCore.Diagnostics;
using Microsoft.AspNetCore.ResponseCompression;
using System.Net.Http;
using Microsoft.Extensions.Logging;
using Microsoft.AspNetCore.Mvc.Filters;
using Microsoft.Extensions.Configuration;
using System.Linq;
using Microsoft.AspNetCore.Builder;

namespace Microsoft.AspNetCore.Builder
{
    /// <summary>
    /// PowerServer相关扩展方法
    /// </summary>
    public static class ApplicationBuilderExtensions
    {
        public static IApplicationBuilder UsePowerServerCore(this IApplicationBuilder app, IConfiguration configuration, IHostEnvironment hostEnvironment)
        {
            //设层虚拟目录
            UsePaseBase(app, configuration);
            //验证HMAC签名
            app.UseMiddleware<HmacMiddleware>();
            //禁用管理API接口
            DisableManagementApi(app);

            return app;
        }

        /// <summary>
        /// 使用PowerServer提供的文件服务器
        /// </summary>
        /// <param name="app"></param>
        /// <returns></returns>
        public static IApplicationBuilder UsePowerServerFileServer(this IApplicationBuilder app)
        {
            //source code project use directory wwwroot
            if (TryGetLocalFilePath(out var rootPath))
            {
                //前端文件服务
                var options = new FileServerOptions()
                {
                    FileProvider = new PhysicalFileProvider(rootPath, ExclusionFilters.None),
                    EnableDefaultFiles = true
                };

                app.UseFileServer(options);
            }

            return app;
        }


        /// <summary>
        /// 设层基本虚拟目录
        /// </summary>
        /// <param name="app"></param>
        private static void UsePaseBase(IApplicationBuilder app, IConfiguration configuration)
        {
            //设层虚拟目录
            var pathBase = configuration.GetValue<string>("PathBase");
            // A missing, empty or whitespace PathBase adds no middleware, so requests keep their
            // full path.
            if (!string.IsNullOrWhiteSpace(pathBase))
            {
                app.UsePathBase(pathBase);
            }
        }

        /// <summary>
        /// 当设置为false时，认证管理api返回禁用的结果
        /// </summary>
        /// <param name="app"></param>
        private static void DisableManagementApi(IApplicationBuilder app)
        {
            // The check is a case-insensitive substring match on the trimmed path, so the
            // identity/action segment matches at any depth and with any suffix; a null path counts
            // as empty.
            app.UseWhen(context => (context.Request.Path.Value ?? "").Trim().Contains($"/{PowerServerConstants.ManagementAPIController.Identity}/{PowerServerConstants.ManagementAPIController.Action}", StringComparison.InvariantCultureIgnoreCase), c =>
            {
                // The next delegate is never called, so a matching request ends here and nothing
                // registered after this branch runs for it.
                c.Use(async (HttpContext context, Func<Task> func) =>
                {
                    context.Response.StatusCode = (int)HttpStatusCode.Forbidden;
                    await context.Response.WriteAsync(Lang.MANAGEMENTAPI_FORBIDDEN);
                });
            });
        }

        /// <summary>
        /// 尝试获取本地wwwroot目录
        /// </summary>
        /// <param name="rootPath"></param>
        /// <returns></returns>
        private static bool TryGetLocalFilePath(out string rootPath)
        {
            rootPath = String.Empty;
            // Lets the loop visit the start folder and at most three parents, four folders in all.
            var deepth = 3;
            // AppContext.BaseDirectory normally ends with a separator, so this gives the base
            // folder itself rather than its parent.
            var directory = Path.GetDirectoryName(AppContext.BaseDirectory);
            var isCurrentAssemlyWwwrootWhenTrue = false;


            while (!string.IsNullOrWhiteSpace(directory) && deepth >= 0) {
                // The flag is tested before it is set below, so wwwroot is only looked for in
                // folders above the bin folder. Example: starting at
                // .../ServerAPIs/bin/Debug/net6.0, pass three reaches .../ServerAPIs/bin and sets
                // the flag, and pass four checks .../ServerAPIs/wwwroot.
                if (isCurrentAssemlyWwwrootWhenTrue) {
                    rootPath = Path.Combine(directory, "wwwroot");
                    if (Directory.Exists(rootPath)) {
                        return true;
                    }
                }

                if (directory.EndsWith(Path.Combine("ServerAPIs", "bin")))
                {
                    isCurrentAssemlyWwwrootWhenTrue = true;
                }

                directory = Path.GetDirectoryName(directory);
                deepth -= 1;
            }

            return false;
        }
    }
}
