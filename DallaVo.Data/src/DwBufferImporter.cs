/*
 * Import counterpart of the buffer exporter. Each call rejects composite data windows, then takes
 * the simple JSON provider if its CanSupport accepts the request, or the default provider
 * otherwise. Unlike export, selection also sees the raw text and whether a single row is being
 * imported.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RalmeLia.Data;

namespace DallaVo.Data
{
    // Standard Model Buffer Importer
    internal class DwBufferImporter<TModel> : IDwBufferImporter
    {
        private readonly IDwMeta _dwMeta;

        private readonly DwBufferImportProvider<TModel> _defaultProvider;
        private readonly IEnumerable<DwBufferImportProvider<TModel>> _providers;

        public DwBufferImporter(IDwChildWindowAccessor childAccessor, IDwDataBufferFactory bufferFactory,
                                IDwMeta dwMeta)
        {
            _dwMeta = dwMeta;
            IDwModelFactory<TModel> modelFactory = bufferFactory.GetModelFactory<TModel>();

            _providers = new List<DwBufferImportProvider<TModel>>
                         {
                             new DwImportSimpleJsonProvider<TModel>(dwMeta, childAccessor, bufferFactory, modelFactory)
                         };
            _defaultProvider = new DwImportDefaultProvider<TModel>(dwMeta, childAccessor, bufferFactory, modelFactory);
        }

        #region IDwBufferImporter

        public int Import(string raw, DataFormat format, DataFormatSetting setting, DwBuffer? dwBuffer = null)
        {
            CheckImport();
            // Whole-buffer imports ask providers with isRow false; dwBuffer stays null unless the
            // caller names one.
            return GetProvider(raw, false, format, setting).Import(raw, format, setting, dwBuffer);
        }

        public int ImportRow(string raw, int row, DataFormat format, DwBuffer dwBuffer = DwBuffer.Primary)
        {
            CheckImport();
            // Row imports ask with isRow true and a null setting, so any setting-based rule in
            // CanSupport sees no setting.
            return GetProvider(raw, true, format, null).ImportRow(raw, row, format, dwBuffer);
        }

        #endregion IDwBufferImporter

        #region Private Methods

        private DwBufferImportProvider<TModel> GetProvider(string raw, bool isRow, DataFormat format,
                                                           DataFormatSetting setting = null)
        {
            return _providers.FirstOrDefault(x => x.CanSupport(raw, isRow, format, setting))
                   ?? _defaultProvider;
        }

        private void CheckImport()
        {
            // Composite windows fail here before the raw text is looked at.
            if (_dwMeta.DataWindow.Processing == DwStyle.Composite)
                throw new NotSupportedException(Properties.Resource.NOTSUPPORTIMPORT_EXCEPTION);
        }

        #endregion Private Methods
    }
}
