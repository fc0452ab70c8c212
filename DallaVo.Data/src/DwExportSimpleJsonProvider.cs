/*
 * Exports the models of the Primary, Filter and Delete buffers as plain JSON. This applies to
 * non-standard Json output of non-dynamic models with no property or DataWindow column range. Rows
 * come from the inherited GetBufferRows and are joined before a single serialization call. When
 * child data is requested, the JSON of each drop-down child store is merged into the same
 * top-level array. SerializeObject is virtual, so a subclass can change how rows become text while
 * keeping the gathering and merging.
 */
using RalmeLia.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace DallaVo.Data
{
    internal class DwExportSimpleJsonProvider<TModel> : DwBufferExportProvider<TModel>
    {
        public DwExportSimpleJsonProvider(IDwMeta dwMeta, IDwChildWindowAccessor childAccessor, IDwDataBufferFactory bufferFactory, IDwModelFactory<TModel> modelFactory)
            : base(dwMeta, childAccessor, bufferFactory, modelFactory)
        {
        }

        protected virtual string SerializeObject(object value)
        {
            return JsonProviderFactory.Create().SerializeObject(value);
        }

        public override bool CanSupport(bool isStandardFormat, DataFormat format, DataFormatSetting setting)
        {
            // A setting is accepted only when StartProperty, EndProperty and DwStartColumn are all
            // -1. Its StartRow and EndRow still go to GetBufferRows.
            return !isStandardFormat
                && !ModelHelper.IsDynamicModel(typeof(TModel))
                && format == DataFormat.Json
                && (setting == null || (setting.StartProperty == -1 && setting.EndProperty == -1 && setting.DwStartColumn == -1));
        }

        public override string Export(bool isStandardFormat, bool changedOnly, bool exportPrimary, bool exportFilter, bool exportDelete, bool exportDwc, DataFormat format, DataFormatSetting setting = null, bool? colheading = null)
        {
            return ExportBuffer(changedOnly, exportPrimary, exportFilter, exportDelete, exportDwc, setting);
        }

        public override string Export(bool isStandardFormat, bool changeOnly, DwBuffer bufferType, DataFormat format, DataFormatSetting setting = null, bool exportDwc = false, bool? colheading = null)
        {
            // Primary and Filter select their own buffer; any other value exports the Delete
            // buffer.
            if (bufferType == DwBuffer.Primary)
            {
                return ExportBuffer(changeOnly, true, false, false, exportDwc, setting);
            }
            if (bufferType == DwBuffer.Filter)
            {
                return ExportBuffer(changeOnly, false, true, false, exportDwc, setting);
            }
            return ExportBuffer(changeOnly, false, false, true, exportDwc, setting);
        }

        public override string ExportRow(int row, DataFormat format, DwBuffer dwBuffer = DwBuffer.Primary)
        {
            var dataRow = _bufferFactory.GetDataBuffer(dwBuffer).GetRow(row);
            // The raw row value goes through SerializeObject, so an override also applies to
            // single rows.
            return SerializeObject(dataRow.Value);
        }

        private string ExportBuffer(bool changedOnly, bool exportPrimary, bool exportFilter, bool exportDelete, bool exportDwc, DataFormatSetting setting)
        {
            // The per-buffer sequences are joined with Concat in Primary, Filter, Delete order and
            // serialized once.
            var models = Enumerable.Empty<TModel>();
            if (exportPrimary)
            {
                models = GetBufferRows(DwBuffer.Primary, changedOnly, setting);
            }
            if (exportFilter)
            {
                models = models.Concat(GetBufferRows(DwBuffer.Filter, changedOnly, setting));
            }
            if (exportDelete)
            {
                models = models.Concat(GetBufferRows(DwBuffer.Delete, changedOnly, setting));
            }

            if (exportDwc)
            {
                var builder = new StringBuilder();
                var childStores = GetChildRows();
                // Model JSON is added only when at least one buffer was requested. Its outer
                // brackets are removed so its entries can sit beside the children's entries.
                if (exportPrimary || exportFilter || exportDelete)
                {
                    var json = SerializeObject(models);
                    if (json.StartsWith("[", StringComparison.Ordinal) && json.EndsWith("]", StringComparison.Ordinal))
                    {
                        json = json.Substring(1, json.Length - 2);
                    }
                    builder.Append(json);
                }
                foreach (var childStore in childStores)
                {
                    // Each child's outer brackets are trimmed, empty children are skipped, and a
                    // comma is added only when text already precedes. Example: models '[{a},{b}]'
                    // and child '[{c}]' give '[{a},{b},{c}]'. With models '[]' the model part is
                    // empty, so the child's text opens the array without a comma.
                    var childJson = childStore.ExportPlainJson().TrimStart('[').TrimEnd(']');
                    if (!childJson.Equals(""))
                    {
                        builder.Append(builder.Length == 0 ? childJson : "," + childJson);
                    }
                }
                builder.Insert(0, "[").Append("]");
                return builder.ToString();
            }

            return SerializeObject(models);
        }

        private IList<IDataStoreBase> GetChildRows()
        {
            IList<IDataStoreBase> childStores = new List<IDataStoreBase>();
            // Children are collected in column order, only for Dddw columns whose child store is
            // not null.
            foreach (var column in _dwMeta.Columns)
            {
                if (column.Edit.Style == DwEditStyle.Dddw)
                {
                    var childStore = _childAccessor.GetChild(column.Name);
                    if (childStore != null)
                    {
                        childStores.Add(childStore);
                    }
                }
            }
            return childStores;
        }
    }
}
