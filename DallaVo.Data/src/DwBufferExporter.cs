/*
 * Export entry point for a model buffer. Each call first rejects composite data windows. It then
 * asks the providers in list order, simple JSON before dynamic model, whether they support the
 * request, and falls back to the default provider when none does. All three providers share the
 * meta, child accessor, buffer factory and a single model factory created in the constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RalmeLia.Data;

namespace DallaVo.Data
{
    // Standard Model Buffer Exporter
    internal class DwBufferExporter<TModel> : IDwBufferExporter
    {
        /// <summary>
        /// Used here only by CheckExport to read the data window's processing style.
        /// </summary>
        protected readonly IDwMeta _dwMeta;

        private readonly DwBufferExportProvider<TModel> _defaultProvider;
        private readonly IEnumerable<DwBufferExportProvider<TModel>> _providers;

        public DwBufferExporter(IDwChildWindowAccessor childAccessor, IDwDataBufferFactory bufferFactory,
                                IDwMeta dwMeta)
        {
            _dwMeta = dwMeta;
            // Obtained once and passed to all three providers, so they build models the same way.
            IDwModelFactory<TModel> modelFactory = bufferFactory.GetModelFactory<TModel>();

            _providers = new List<DwBufferExportProvider<TModel>>
                         {
                             new DwExportSimpleJsonProvider<TModel>(dwMeta, childAccessor, bufferFactory, modelFactory),
                             new DwExportDynamicModelProvider<TModel>(dwMeta, childAccessor, bufferFactory,
                                                                      modelFactory)
                         };
            _defaultProvider = new DwExportDefaultProvider<TModel>(dwMeta, childAccessor, bufferFactory, modelFactory);
        }

        #region IDwDataExporter

        public string Export(bool isStandardFormat, bool changeOnly, DwBuffer bufferType, DataFormat format,
                             DataFormatSetting setting = null, bool exportDwc = false, bool? colheading = null)
        {
            CheckExport();
            return GetProvider(isStandardFormat, format, setting)
                .Export(isStandardFormat, changeOnly, bufferType, format, setting, exportDwc, colheading);
        }

        public string Export(bool isStandardFormat, bool changedOnly, bool exportPrimary, bool exportFilter,
                             bool exportDelete, bool exportDwc, DataFormat format, DataFormatSetting setting = null,
                             bool? colheading = null)
        {
            CheckExport();
            return GetProvider(isStandardFormat, format, setting).Export(isStandardFormat, changedOnly, exportPrimary,
                                                                         exportFilter, exportDelete, exportDwc, format,
                                                                         setting, colheading);
        }

        /// <summary>
        /// Provider selection for single rows uses isStandardFormat false and a null setting, so a
        /// provider's standard-format rule never picks it for ExportRow.
        /// </summary>
        public string ExportRow(int row, DataFormat format, DwBuffer dwBuffer = DwBuffer.Primary)
        {
            CheckExport();
            return GetProvider(false, format, null).ExportRow(row, format, dwBuffer);
        }

        #endregion IDwDataExporter

        #region Private Methods

        private DwBufferExportProvider<TModel> GetProvider(bool isStandardFormat, DataFormat format,
                                                           DataFormatSetting setting = null)
        {
            // FirstOrDefault returns null when no provider accepts the request, which triggers the
            // default provider.
            return _providers.FirstOrDefault(x => x.CanSupport(isStandardFormat, format, setting))
                   ?? _defaultProvider;
        }

        /// <summary>
        /// The check runs before provider selection, so composite windows throw the resource
        /// message whatever the format or arguments.
        /// </summary>
        private void CheckExport()
        {
            if (_dwMeta.DataWindow.Processing == DwStyle.Composite)
                throw new NotSupportedException(Properties.Resource.NOTSUPPORTEXPORT_EXCEPTION);
        }

        #endregion Private Methods
    }
}
