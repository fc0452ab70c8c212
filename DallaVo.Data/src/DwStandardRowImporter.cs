/*
 * Imports standard-row JSON into a data store buffer through a single provider created for the
 * store's model type. The constructor builds that provider by calling the generic CreateProvider
 * through reflection with DwMeta.ModelType. Each import first rejects composite data windows, then
 * hands the text, the JSON format and a fresh setting holding only the mapping method to the
 * provider.
 */
using RalmeLia.Data;
using System;
using System.Reflection;
using DallaVo.Data.Properties;

namespace DallaVo.Data
{
    internal class DwStandardRowImporter : IDwStandardRowImporter
    {
        private readonly DataStoreBase _dataStore;
        private readonly IDwBufferImportProvider _provider;

        public DwStandardRowImporter(IDataStoreBase dataStore)
        {
            if (dataStore is DataStoreBase data)
            {
                _dataStore = data;
                var method = this.GetType().GetMethod("CreateProvider", BindingFlags.Instance | BindingFlags.NonPublic);
                var genericMethod = method.MakeGenericMethod(data.DwMeta.ModelType);
                _provider = (IDwBufferImportProvider)genericMethod.Invoke(this, new object[] { });
            }          
        }
    
        /// <summary>
        /// default(MappingMethod) is the enum's zero value.
        /// </summary>
        public int Import(string raw, DwBuffer dwBuffer)
        {
            return Import(raw, dwBuffer, default(MappingMethod));
        }

        public int Import(string raw, DwBuffer dwBuffer, MappingMethod mappingMethod)
        {
            CheckImport();

            var setting = new DataFormatSetting
            {
                MappingMethod = mappingMethod
            };
            return _provider.Import(raw, DataFormat.Json, setting, dwBuffer);
        }

        private IDwBufferImportProvider CreateProvider<TModel>()
        {
            return new DwImportStandardRowProvider<TModel>(_dataStore.DataSource.Buffer);
        }

        /// <summary>
        /// Runs before the provider is called, so a composite data window gets
        /// NotSupportedException with the resource message and the buffer is not touched.
        /// </summary>
        private void CheckImport()
        {
            if (_dataStore.DwMeta.DataWindow.Processing == DwStyle.Composite)
            {
                throw new NotSupportedException(Resource.NOTSUPPORTIMPORT_EXCEPTION);
            }
        }
    }
}
