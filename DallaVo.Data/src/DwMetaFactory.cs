/*
 * Creates DwMeta and DwModelMeta objects for a model type, handing each new DwMeta the static
 * logger set through SetLoggerFactory and shared by all calls.
 */
using Microsoft.Extensions.Logging;
using RalmeLia.Data;
using System;

namespace DallaVo.Data
{
    /// <summary>
    /// Represents a factory which creates new instance of DwMeta.
    /// </summary>
    internal class DwMetaFactory
    {
        private static ILogger? _logger;

        public static void SetLoggerFactory(ILoggerFactory? loggerFactory)
        {
            // A null factory clears the logger, so later metas are built without logging.
            _logger = loggerFactory?.CreateLogger("DataWindows");
        }

        public static DwModelMeta GetModelMeta<TModel>()
        {
            return GetModelMeta(typeof(TModel));
        }

        public static DwModelMeta GetModelMeta(Type modelType)
        {
            return new DwModelMeta(modelType);
        }

        public static DwMeta GetDwMeta<TModel>()
        {
            return GetDwMeta(typeof(TModel));
        }

        public static DwMeta GetDwMeta(Type modelType)
        {
            // Dynamic model types are rejected with NotSupportedException.
            if (!ModelHelper.IsDynamicModel(modelType))
            {
                return new DwMeta(modelType, _logger);
            }

            throw new NotSupportedException(Properties.Resource.DYNAMICMODEL_NOTSUPPORTED);
        }
    }
}
