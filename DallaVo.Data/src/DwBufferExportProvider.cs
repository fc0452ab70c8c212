/*
 * Gathers what every export provider shares. It holds the metadata, the child-window accessor, the
 * buffer factory and the model factory, and declares the export entry points that subclasses
 * implement. It also supplies GetBufferRows, which turns one buffer into a sequence of models,
 * optionally limited to changed rows and to a row range taken from a DataFormatSetting.
 */
using RalmeLia.Data;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DallaVo.Data
{
    internal abstract class DwBufferExportProvider<TModel> : IDwBufferExportProvider
    {
        protected readonly IDwMeta _dwMeta;
        protected readonly IDwChildWindowAccessor _childAccessor;
        protected readonly IDwDataBufferFactory _bufferFactory;
        protected readonly IDwModelFactory<TModel> _modelFactory;

        public abstract bool CanSupport(bool isStandardFormat, DataFormat format, DataFormatSetting setting);
        public abstract string Export(
            bool isStandardFormat, 
            bool changedOnly,
            bool exportPrimary,
            bool exportFilter,
            bool exportDelete,
            bool exportDwc, 
            DataFormat format,
            DataFormatSetting setting = null, 
            bool? colheading= null);
        public abstract string Export(
            bool isStandardFormat,
            bool changeOnly,
            DwBuffer bufferType,
            DataFormat format,
            DataFormatSetting setting = null,
            bool exportDwc = false,
            bool? colheading = null);
        public abstract string ExportRow(int row, DataFormat format, DwBuffer dwBuffer = DwBuffer.Primary);

        public DwBufferExportProvider(
            IDwMeta dwMeta,
            IDwChildWindowAccessor childAccessor,
            IDwDataBufferFactory bufferFactory,
            IDwModelFactory<TModel> modelFactory)
        {
            _dwMeta = dwMeta;
            _modelFactory = modelFactory;
            _childAccessor = childAccessor;
            _bufferFactory = bufferFactory;
        }
        /// <summary>
        /// Returns the models of one buffer. With changedOnly false, every row that FindRows(null,
        /// false) returns is kept. With a setting, the rows are then cut to StartRow..EndRow, both
        /// inclusive.
        /// </summary>
        protected IEnumerable<TModel> GetBufferRows(DwBuffer buffer, bool changedOnly, DataFormatSetting setting)
        {
            var dataBuffer = _bufferFactory.GetDataBuffer(buffer);

            //Changed Only 
            IEnumerable<IDwDataRow> rows;
            if (changedOnly)
            {
                // Changed only means the NewModified, Deleted, Modified and NotTracked states. Rows in any
                // other state are left out.
                rows = dataBuffer.FindRows(x => x.State == ModelState.NewModified || x.State == ModelState.Deleted || x.State == ModelState.Modified || x.State == ModelState.NotTracked);
            }
            else
            {
                rows = dataBuffer.FindRows(null, false);
            }
     
            // The clamped StartRow and EndRow are written back into the caller's setting, so a
            // later call with the same setting object starts from the adjusted values. Example:
            // with 10 rows, StartRow 2 and EndRow -1, EndRow becomes 9 and Skip(2).Take(8) yields
            // rows 2 through 9. With StartRow 12, no rows are returned.
            if (setting != null)
            {
                var rowCount = rows.Count();
                FormatUtils.CheckSetting(setting, _modelFactory.GetAccessor().ModelMeta);

                if (setting.StartRow >= rowCount)
                {
                    return Enumerable.Empty<TModel>();
                }
                if (setting.StartRow < 0)
                {
                    setting.StartRow = 0;
                }
                if (setting.EndRow < 0 || setting.EndRow >= rowCount)
                {
                    setting.EndRow = rowCount - 1;
                }
                // When the range already covers every row, no Skip/Take is applied.
                if (setting.StartRow != 0 || setting.EndRow != (rowCount - 1))
                {
                    rows = rows.Skip(setting.StartRow).Take(setting.EndRow - setting.StartRow + 1);
                }
            }
            // Each row's Value is cast to TModel, so the buffer has to hold models of that type.
            return rows.Select(m => (TModel)m.Value);
        }
    }
}
