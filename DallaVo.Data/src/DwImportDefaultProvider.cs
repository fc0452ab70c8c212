/*
 * Imports serialized data into the DataWindow's row buffers through a read formatter built from
 * the raw text. Import runs three steps in a fixed order: meta columns, then the Primary, Filter
 * and Delete buffers, then child DataWindows. Child windows are imported only when no single
 * target buffer is given. The returned count is the sum of what the buffers' Track calls report.
 * ImportRow uses a row formatter, skips meta columns and children, and places one entry at a given
 * position.
 */
using System;
using System.Linq;
using RalmeLia.Data;

namespace DallaVo.Data
{
    internal class DwImportDefaultProvider<TModel> : DwBufferImportProvider<TModel>
    {
        public DwImportDefaultProvider(IDwMeta dwMeta, IDwChildWindowAccessor childAccessor, IDwDataBufferFactory bufferFactory, IDwModelFactory<TModel> modelFactory)
            : base(dwMeta, childAccessor, bufferFactory, modelFactory) { }

        /// <summary>
        /// Returns true for every input, whatever the text, format or setting.
        /// </summary>
        public override bool CanSupport(string raw, bool isRow, DataFormat format, DataFormatSetting setting)
        {
            return true;
        }

        public override int Import(string raw, DataFormat format, DataFormatSetting setting, DwBuffer? dwbuffer = null)
        {
            var formater = DwDataFormaterFactory.GetReadFormater(raw, _modelFactory, format, setting, true);

            // The returned dictionary is not kept; the call lets the formatter consume its
            // meta-columns section before any rows are read.
            ImportMetaColumns(formater);
            int count = ImportBuffers(formater, dwbuffer);
            ImportDwc(formater, format, dwbuffer);

            return count;
        }
        public override int ImportRow(string raw, int row, DataFormat format, DwBuffer dwBuffer = DwBuffer.Primary)
        {
            var formater = DwDataFormaterFactory.GetImportRowReadFormater(raw, _modelFactory, format);
            return ImportBuffers(formater, dwBuffer, row);
        }

        private void ImportMetaColumns(IDwDataReadFormater<TModel> formater)
        {
            formater.GetMetaColumns();
        }

        private int ImportBuffers(IDwDataReadFormater<TModel> formater, DwBuffer? dwbuffer, int? row = null)
        {
            int count = 0;

            // With a simple format and an explicit target, all rows are taken from the formatter's
            // Primary entries and go into the target buffer, e.g. dwbuffer Filter tracks the
            // Primary entries into the Filter buffer.
            if (formater.Type == FormatType.Simple && dwbuffer.HasValue)
            {
                var primaryRows = formater.GetModelEntries(DwBuffer.Primary);
                // Filter and Delete map to themselves; any other value falls back to the Primary
                // buffer.
                var type = dwbuffer switch
                {
                    DwBuffer.Filter => DwBuffer.Filter,
                    DwBuffer.Delete => DwBuffer.Delete,
                    _ => DwBuffer.Primary
                };

                var buffer = this._bufferFactory.GetDataBuffer(type);

                //insert
                if (row != null)
                {
                    // Insert mode uses only the first entry, placed at the given row; empty input
                    // tracks nothing and the count stays 0.
                    var firstModelEntry = primaryRows.FirstOrDefault();
                    if (firstModelEntry != null)
                        count += buffer.Track(firstModelEntry, dwbuffer.Value, row.Value);
                }
                //append
                else
                {
                    count += buffer.Track(primaryRows, dwbuffer.Value);
                }

                return count;
            }

            // Standard formats, or calls without a target, read each section into the buffer of
            // the same kind; ImportBuffer gives 0 for any section other than the requested one.
            count += ImportBuffer(formater, DwBuffer.Primary, DwBuffer.Primary, dwbuffer);
            count += ImportBuffer(formater, DwBuffer.Filter, DwBuffer.Filter, dwbuffer);
            count += ImportBuffer(formater, DwBuffer.Delete, DwBuffer.Delete, dwbuffer);

            return count;
        }

        private void ImportDwc(IDwDataReadFormater<TModel> formater, DataFormat format, DwBuffer? dwbuffer)
        {
            // Dzieci importujemy tylko przy imporcie wszystkich buforów
            if (dwbuffer.HasValue)
                return;

            var dwcData = formater.GetDwChilds();
            // Null or empty child data means there is nothing to import.
            if (dwcData == null || dwcData.Count <= 0)
                return;

            foreach (var kvp in dwcData)
            {
                // Entries whose key has no child, or whose child is not a DataStoreBase, are
                // skipped; each child imports its own raw text with the same format and no
                // setting.
                var dwc = _childAccessor.GetChild(kvp.Key) as DataStoreBase;
                if (dwc != null)
                    dwc.DataImporter.Import(kvp.Value, format, null);
            }
        }

        private int ImportBuffer(IDwDataReadFormater<TModel> formater, DwBuffer rowsType, DwBuffer bufferType, DwBuffer? dwBuffer)
        {
            var modelEntries = formater.GetModelEntries(rowsType);
            // A section the formatter does not provide contributes 0.
            if (modelEntries == null)
                return 0;

            // When a different buffer was requested, the section is still fetched and enumerated
            // but nothing is tracked and it counts as 0.
            if (dwBuffer.HasValue && dwBuffer != bufferType)
            {
                int ret = modelEntries.Count();
                return 0;
            }

            var dataBuffer = this._bufferFactory.GetDataBuffer(bufferType);
            return dataBuffer.Track(modelEntries, bufferType);
        }
    }
}
