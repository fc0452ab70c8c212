/*
 * Exports the data store's rows as JSON by choosing among providers built for the store's model
 * type. When handed a DataStoreBase, the constructor calls the generic InitProviders through
 * reflection with DwMeta.ModelType, which registers a standard-row provider and then an
 * ink-picture provider. Each export asks GetProvider for the first registered provider whose
 * CanSupport accepts the format flag and JSON, so registration order decides between them when
 * both accept. Export passes true as that flag and every ExportPlain passes false. For any other
 * store type the list stays empty and every export throws NotSupportedException.
 */
using RalmeLia.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace DallaVo.Data
{


    internal class DwStandardRowExporter: IDwStandardRowExporter
    {
        private readonly DataStoreBase _dataStore;
        /// <summary>
        /// Filled only in the constructor; its order is the order in which GetProvider searches.
        /// </summary>
        private readonly IList<IDwBufferExportProvider> _providers;
      
        public DwStandardRowExporter(IDataStoreBase dataStore)
        {
            _providers = new List<IDwBufferExportProvider>();
            if (dataStore is DataStoreBase data)
            {
                _dataStore = data;

                // The model type is known only at run time, so the private generic method is found
                // by name; renaming it makes GetMethod return null and the next line throw.
                var method = this.GetType().GetMethod("InitProviders", BindingFlags.Instance | BindingFlags.NonPublic);
                var genericMethod = method.MakeGenericMethod(data.DwMeta.ModelType);
                genericMethod.Invoke(this, null);
            }
        }


        public string Export(DwBuffer dwBuffer)
        {
            //如果试图输出一些不支持的属性，则返回一个特定的输出器(例如输出InkPicture类型)
            var provider = GetProvider(true, DataFormat.Json, null);
            return provider.Export(true, false, dwBuffer, DataFormat.Json, null);
        }

        public string ExportPlain()
        {
            //如果试图输出一些不支持的属性，则返回一个特定的输出器(例如输出InkPicture类型)
            var provider = GetProvider(false, DataFormat.Json, null);
            return provider.Export(false, false, DwBuffer.Primary, DataFormat.Json, null);
        }

        public string ExportPlain(DwBuffer dwBuffer)
        {
            //如果试图输出一些不支持的属性，则返回一个特定的输出器(例如输出InkPicture类型)
            var provider = GetProvider(false, DataFormat.Json, null);
            return provider.Export(false, false, dwBuffer, DataFormat.Json, null);
        }

        /// <summary>
        /// Covers primary, filter, delete and DWC data at once, with changedOnly passed through to
        /// the provider.
        /// </summary>
        public string ExportPlain(bool changedOnly)
        {
            //如果试图输出一些不支持的属性，则返回一个特定的输出器(例如输出InkPicture类型)
            var provider = GetProvider(false, DataFormat.Json, null);
            return provider.Export(false, changedOnly, true, true, true, true, DataFormat.Json, null);
        }

        public string ExportPlain(bool changedOnly, bool exportPrimary, bool exportFilter, bool exportDelete, bool exportDwc)
        {
            //如果试图输出一些不支持的属性，则返回一个特定的输出器(例如输出InkPicture类型)
            var provider = GetProvider(false, DataFormat.Json, null);
            return provider.Export(false, changedOnly, exportPrimary, exportFilter, exportDelete, exportDwc, DataFormat.Json, null);
        }

        /// <summary>
        /// Throws rather than returning null when no provider matches, which includes the case of
        /// an empty list.
        /// </summary>
        private IDwBufferExportProvider GetProvider(bool isStandardFormat, DataFormat format, DataFormatSetting setting)
        {
            var provider = _providers.FirstOrDefault(m => m.CanSupport(isStandardFormat, format, setting));
            if (provider == null)
            {
                throw new NotSupportedException();
            }
            return provider;
        }

        private void InitProviders<TModel>()
        {
            #region 标准行导出提供程序

            var factory = _dataStore.DataSource.Buffer;

            // Both providers share the data source's buffer factory and its model factory for
            // TModel; the standard provider is added first, so it is checked first.
            var standProvider = new DwExportStandardRowProvider<TModel>(_dataStore.DwMeta, _dataStore.ChildAccessor, factory, factory.GetModelFactory<TModel>());
            _providers.Add(standProvider);

            var inkProvider = new DwExportInkPictureProvider<TModel>(_dataStore.DwMeta, _dataStore.ChildAccessor, factory, factory.GetModelFactory<TModel>());
            _providers.Add(inkProvider);
            #endregion
        }

    }
}
