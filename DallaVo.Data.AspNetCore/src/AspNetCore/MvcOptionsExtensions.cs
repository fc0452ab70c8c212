using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Formatters;

namespace DallaVo.Data.AspNetCore
{
    /// <summary>
    /// Joins DallaVo.Data to MVC. The formatters go in front of MVC's own, which would take any
    /// type: a controller that returns a DataStore or a ModelStore writes it through them.
    /// </summary>
    public static class MvcOptionsExtensions
    {
        /// <summary>
        /// Binding of DataStores, ModelStores, model entries and DataWindow requests from the
        /// request body; JSON and XML output of DataStores and ModelStores.
        /// </summary>
        public static MvcOptions UseCoreIntegrated(this MvcOptions options)
        {
            options.ModelBinderProviders.Insert(0, new DwModelBinderProvider());
            return options.InsertOutputFormatters(new DataStoreJsonOutputFormatter(), new ModelStoreJsonOutputFormatter(),
                new DataStoreXmlOutputFormatter(), new ModelStoreXmlOutputFormatter());
        }

        /// <summary>
        /// JSON output of the DataWindow results that answer a PowerBuilder client's requests:
        /// retrieve, update and combined results.
        /// </summary>
        public static MvcOptions UsePowerBuilderIntegrated(this MvcOptions options)
        {
            return options.InsertOutputFormatters(new DwRetrieveResultJsonOutputFormatter(), new DwUpdateResultJsonOutputFormatter(),
                new DwCombinationResultJsonOutputFormatter());
        }

        private static MvcOptions InsertOutputFormatters(this MvcOptions options, params IOutputFormatter[] formatters)
        {
            for (var i = 0; i < formatters.Length; i++)
                options.OutputFormatters.Insert(i, formatters[i]);
            return options;
        }
    }
}
