/*
 * Writes buffer rows through a write formater from DwDataFormaterFactory and accepts every
 * request. Both Export overloads follow the same order. They pick MSStandard text for standard
 * output and DSSimple otherwise, then write the name and column metadata. Next they write the rows
 * of one or more buffers through a lazy reader that carries each model's original state from the
 * change tracker, and they can add child DataWindow data for drop-down columns. Finally they call
 * WriteEnd and return the formater's text. ExportRow writes a single row with no name or metadata.
 */
using RalmeLia.Data;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DallaVo.Data
{
    internal class DwExportDefaultProvider<TModel> : DwBufferExportProvider<TModel>
    {
        public DwExportDefaultProvider(IDwMeta dwMeta, IDwChildWindowAccessor childAccessor, IDwDataBufferFactory bufferFactory, IDwModelFactory<TModel> modelFactory)
            : base(dwMeta, childAccessor, bufferFactory, modelFactory)
        {

        }
        public override bool CanSupport(bool isStandardFormat, DataFormat format, DataFormatSetting setting)
        {
            return true;
        }
        public override string Export(bool isStandardFormat, bool changeOnly, DwBuffer bufferType, DataFormat format, DataFormatSetting setting = null, bool exportDwc = false, bool? colheading = null)
        {
            var textFormat = isStandardFormat ? DataTextFormat.MSStandard : DataTextFormat.DSSimple;

            // Set Column Meta formater
            var formater = DwDataFormaterFactory.GetWriteFormater<TModel>(_modelFactory, textFormat, format, setting);
            ExportMetaColumns(formater, isStandardFormat, setting, colheading);

            // Export modified Row and Delete Row

            var changeTracker = _bufferFactory.GetChangeTracker<TModel>();

            // Only Filter and Delete get their own row type. Primary and any other buffer value
            // are written as Primary rows, while the rows themselves are still read from
            // bufferType.
            var destBuffer = DwBuffer.Primary;
            switch (bufferType)
            {
                case DwBuffer.Filter:
                    destBuffer = DwBuffer.Filter;
                    break;
                case DwBuffer.Delete:
                    destBuffer = DwBuffer.Delete;
                    break;
            }
            ExportBuffer(changeTracker, formater, setting, destBuffer, bufferType, changeOnly);

            // Set Child Dw Data
            if (exportDwc)
            {
                ExportDwc(formater, format, isStandardFormat);
            }

            // WriteEnd is called after the rows and child data are written and before ToString
            // reads the finished text.
            formater.WriteEnd();

            return formater.ToString();
        }

        public override string Export(
            bool isStandardFormat,
            bool changedOnly,
            bool exportPrimary,
            bool exportFilter,
            bool exportDelete,
            bool exportDwc,
            DataFormat format,
            DataFormatSetting setting = null,
            bool? colheading = null)
        {
            // Set Column Meta formater
            var textFormat = isStandardFormat ? DataTextFormat.MSStandard : DataTextFormat.DSSimple;
            var formater = DwDataFormaterFactory.GetWriteFormater<TModel>(_modelFactory, textFormat, format, setting);

            var changeTracker = _bufferFactory.GetChangeTracker<TModel>();

            ExportMetaColumns(formater, isStandardFormat, setting, colheading);

            // Export modified Row and Delete Row
            if (exportPrimary)
            {
                // Buffers are written in the fixed order Primary, Filter, Delete, each under its
                // own row type, whatever combination of flags is set.
                ExportBuffer(changeTracker, formater, setting, DwBuffer.Primary, DwBuffer.Primary, changedOnly);
            }
            if (exportFilter)
            {
                ExportBuffer(changeTracker, formater, setting, DwBuffer.Filter, DwBuffer.Filter, changedOnly);
            }
            if (exportDelete)
            {
                ExportBuffer(changeTracker, formater, setting, DwBuffer.Delete, DwBuffer.Delete, changedOnly);
            }

            if (exportDwc)
            {
                ExportDwc(formater, format, isStandardFormat);
            }

            formater.WriteEnd();

            return formater.ToString();
        }

        public override string ExportRow(int row, DataFormat format, DwBuffer dwBuffer = DwBuffer.Primary)
        {
            var changeTracker = _bufferFactory.GetChangeTracker<TModel>();
            var buffer = _bufferFactory.GetDataBuffer(dwBuffer);
            var model = buffer.GetRow(row);
            var accessor = _modelFactory.GetAccessor();
            // Builds a case-insensitive map from property name to property metadata, filled in
            // Index order, for the lazy model entry.
            var metaNameMap = accessor.ModelMeta.Properties.OrderBy(m => m.Index)
                                                .ToDictionary(x => x.Name, x => x, StringComparer.OrdinalIgnoreCase);

            // The entry pairs the model with the row's own State, not with the tracker's original
            // state that the buffer exports use.
            var modelEntry = new LazyModelEntry<TModel>((TModel)model.Value, model.State, accessor, changeTracker, metaNameMap);
            // A single row is written in DSSimple text, with no name, no column metadata and no
            // WriteEnd call.
            var formater = DwDataFormaterFactory.GetExportRowWriteFormater<TModel>(DataTextFormat.DSSimple, format);
            formater.WriteRow(modelEntry);

            return formater.ToString();
        }

        /// <summary>
        /// The DataWindow name is written only for standard format. Column metadata is written for
        /// standard format or when colheading is true. A null setting gives -1 for both property
        /// bounds.
        /// </summary>
        private void ExportMetaColumns(IDataWriteFormater<TModel> formater, bool isStandardFormat, DataFormatSetting setting, bool? colheading)
        {
            if (isStandardFormat)
            {
                formater.WriteName(_dwMeta.Name);
            }
            if (isStandardFormat || (colheading.HasValue && colheading.Value))
            {
                formater.WriteMetaColumns(setting?.StartProperty ?? -1, setting?.EndProperty ?? -1);
            }
        }

        private void ExportBuffer(
             IDwBufferChangeTracker<TModel> tracker,
             IDwDataWriteFormater<TModel> formater,
             DataFormatSetting setting,
             DwBuffer rowsType,
             DwBuffer buffer,
             bool changeOnly)
        {
            // All rows of the buffer are read here, and changeOnly and setting are handed to the
            // reader instead of filtering at this point. The lambda gives each model's original
            // state from the tracker plus a flag that is true only when reading the Delete buffer.
            var models = _bufferFactory.GetDataBuffer(buffer).FindRows(null, false).Select(m => (TModel)m.Value);
            var modelEntryReader = new ModelEntryLazyReader<TModel>(
                models,
                _modelFactory.GetAccessor(),
                tracker,
                (model) => (tracker.GetModelOriginalState(model), buffer == DwBuffer.Delete),
                changeOnly,
                setting);

            formater.WriteRows(rowsType, modelEntryReader);
        }

        private void ExportDwc(IDwDataWriteFormater<TModel> formater, DataFormat format, bool isStandardFormat)
        {
            IDictionary<string, string> childExportData = new Dictionary<string, string>();
            // Only columns with the Dddw edit style are considered, and columns whose child store
            // is null are skipped.
            var ddlbColumns = _dwMeta.Columns.Where(c => c.Edit.Style == DwEditStyle.Dddw);
            foreach (var ddlb in ddlbColumns)
            {
                var childStore = _childAccessor.GetChild(ddlb.Name);
                if (childStore == null)
                {
                    continue;
                }

                // Each child exports its Primary buffer, non-standard and not limited to changes,
                // in the same data format as the parent. The result is stored under the column
                // name.
                var childData = ((DataStoreBase)childStore).DataExporter.Export(false, false, DwBuffer.Primary, format);
                childExportData.Add(ddlb.Name, childData);
            }
            formater.WriteDwChilds(childExportData);
        }
    }
}
