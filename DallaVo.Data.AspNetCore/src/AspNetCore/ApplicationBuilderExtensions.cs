using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace DallaVo.Data.AspNetCore
{
    public static class ApplicationBuilderExtensions
    {
        /// <summary>
        /// Finds the DataWindow models (classes with a DataWindow attribute) of the loaded
        /// assemblies, so a DataStore opens them by name, with the app's logging.
        /// </summary>
        public static IApplicationBuilder UseDataWindow(this IApplicationBuilder app)
        {
            DwModelManager.LoadDwModels(options => options.LoggerFactory = app.ApplicationServices.GetService<ILoggerFactory>());
            return app;
        }
    }
}
