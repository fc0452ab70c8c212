/*
 * Exports rows when TModel is a dynamic model and the output is non-standard, handing
 * serialization to the DynamicModel ToJsonString and ToXmlString helpers. Rows are gathered with
 * the inherited GetBufferRows, so changed-only filtering and the row range apply to each buffer
 * separately.
 */
using RalmeLia.Data;
using System;
using System.Collections.Generic;

namespace DallaVo.Data
{
    internal class DwExportDynamicModelProvider<TModel> : DwBufferExportProvider<TModel>
    {
        public DwExportDynamicModelProvider(IDwMeta dwMeta, IDwChildWindowAccessor childAccessor, IDwDataBufferFactory bufferFactory, IDwModelFactory<TModel> modelFactory)
         : base(dwMeta, childAccessor, bufferFactory, modelFactory)
        {

        }
        public override bool CanSupport(bool isStandardFormat, DataFormat format, DataFormatSetting setting)
        {
            if (ModelHelper.IsDynamicModel(typeof(TModel)) && !isStandardFormat)
            {
                return true;
            }
            return false;
        }

        public override string Export(bool isStandardFormat, bool changedOnly, bool exportPrimary, bool exportFilter, bool exportDelete, bool exportDwc, DataFormat format, DataFormatSetting setting = null, bool? colheading = null)
        {
            // Rows are added in Primary, Filter, Delete order. The same setting object goes to
            // each call, so the range clamped for one buffer carries over into the next.
            var rows = new List<TModel>();
            if (exportPrimary)
            {
                rows.AddRange(GetBufferRows(DwBuffer.Primary, changedOnly, setting));
            }
            if (exportFilter)
            {
                rows.AddRange(GetBufferRows(DwBuffer.Filter, changedOnly, setting));
            }
            if (exportDelete)
            {
                rows.AddRange(GetBufferRows(DwBuffer.Delete, changedOnly, setting));
            }

            return Export(rows, format);
        }

        public override string Export(bool isStandardFormat, bool changeOnly, DwBuffer bufferType, DataFormat format, DataFormatSetting setting = null, bool exportDwc = false, bool? colheading = null)
        {
            // The single-buffer overload reads bufferType directly, without mapping its value.
            var models = GetBufferRows(bufferType, changeOnly, setting);
            return Export(models, format);
        }

        public override string ExportRow(int row, DataFormat format, DwBuffer dwBuffer = DwBuffer.Primary)
        {
            var buffer = _bufferFactory.GetDataBuffer(dwBuffer);
            // Only Json and Xml are handled for a single row; any other format throws
            // NotSupportedException.
            DynamicModel dynamicModel = buffer.GetModel<DynamicModel>(row);
            if (format == DataFormat.Json)
            {
                return dynamicModel.ToJsonString();
            }
            else if (format == DataFormat.Xml)
            {
                return dynamicModel.ToXmlString();
            }
            throw new NotSupportedException();
        }

        private string Export(IEnumerable<TModel> data, DataFormat dataFormat)
        {
            // Through IEnumerable covariance, the match succeeds when TModel is DynamicModel or a
            // class derived from it. Otherwise, or for a format other than Xml or Json,
            // NotSupportedException is thrown.
            if (data is IEnumerable<DynamicModel> dynamicModels)
            {
                if (dataFormat == DataFormat.Xml)
                {
                    return dynamicModels.ToXmlString();
                }
                else if (dataFormat == DataFormat.Json)
                {
                    return dynamicModels.ToJsonString();
                }
            }
            throw new NotSupportedException();
        }
    }
}
