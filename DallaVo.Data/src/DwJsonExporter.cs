/*
 * JSON-only facade over the data source's buffer exporter. The Export overloads request standard
 * output and carry a mapping method in the setting, while the ExportPlain overloads request
 * non-standard output. Range overloads chain down to a five-bound form, filling each missing row
 * or column bound with -1, and that form builds a setting with start and end row and property. The
 * colheading overloads choose between keyed standard output and plain output for the primary
 * buffer.
 */
using RalmeLia.Data;

namespace DallaVo.Data
{
    internal class DwJsonExporter : IDwDataExporter
    {
        private readonly IDataSource _dataSource;
        /// <summary>
        /// Every call passes this format, so the output is always JSON.
        /// </summary>
        private readonly DataFormat _dataFormat = DataFormat.Json;

        public DwJsonExporter(IDataSource dataSource)
        {
            _dataSource = dataSource;
        }

        #region IDwDataExporter

        public string Export(MappingMethod importMapping)
        {
            // Uses -1 for every row and column bound, the same value the shorter overloads pass
            // for an omitted bound.
            return Export(DwBuffer.Primary, -1, -1, -1, -1, importMapping);
        }

        public string Export(bool changedOnly, MappingMethod importMapping)
        {
            var exporter = _dataSource.Exporter;
            var setting = new DataFormatSetting { MappingMethod = importMapping };
            // The arguments mean standard output and all three buffers, with child window data
            // left out.
            return exporter.Export(true, changedOnly, true, true, true,
                false, _dataFormat, setting);
        }

        public string Export(DwBuffer dwbuffer, bool changedOnly, MappingMethod importMapping)
        {
            var exporter = _dataSource.Exporter;
            var setting = new DataFormatSetting { MappingMethod = importMapping };
            // Only the named buffer is exported, and child window data is turned off.
            return exporter.Export(true, changedOnly, dwbuffer, _dataFormat,
                setting, false);
        }

        public string Export(bool primaryData, bool filterData, bool deleteData, bool dwcdata,
                             MappingMethod importMapping)
        {
            var exporter = _dataSource.Exporter;
            var setting = new DataFormatSetting { MappingMethod = importMapping };
            // The caller chooses the buffers, and all rows are exported, not only changed ones.
            return exporter.Export(true, false, primaryData, filterData, deleteData, dwcdata, _dataFormat, setting);
        }

        public string Export(DwBuffer dwbuffer, MappingMethod importMapping)
        {
            return Export(dwbuffer, -1, importMapping);
        }

        public string Export(DwBuffer dwbuffer, int startRow, MappingMethod importMapping)
        {
            return Export(dwbuffer, startRow, -1, importMapping);
        }

        public string Export(DwBuffer dwbuffer, int startRow, int endRow, MappingMethod importMapping)
        {
            return Export(dwbuffer, startRow, endRow, -1, importMapping);
        }

        public string Export(DwBuffer dwbuffer, int startRow, int endRow, int startColumn, MappingMethod importMapping)
        {
            return Export(dwbuffer, startRow, endRow, startColumn, -1, importMapping);
        }

        public string Export(DwBuffer dwbuffer, int startRow, int endRow, int startColumn, int endColumn,
                             MappingMethod importMapping)
        {
            
            // Column bounds go into StartProperty and EndProperty, so columns are counted as model
            // properties.
            var setting = new DataFormatSetting
            {
                StartRow = startRow,
                EndRow = endRow,
                StartProperty = startColumn,
                EndProperty = endColumn,
                MappingMethod = importMapping
            };
            // A ranged export never limits itself to changed rows.
            return _dataSource.Exporter.Export(true, false, dwbuffer, _dataFormat, setting);
        }

        public string ExportPlain()
        {
            return ExportPlain(DwBuffer.Primary, -1, -1, -1, -1);
        }

        public string ExportPlain(bool changedOnly)
        {
            // No setting is given, so no mapping method or range reaches the exporter.
            return _dataSource.Exporter.Export(false, changedOnly, true, true, true, false, _dataFormat);
        }

        public string ExportPlain(DwBuffer dwbuffer, bool changedOnly)
        {
            // The setting is passed as null and child window data is turned off.
            return _dataSource.Exporter.Export(false, changedOnly, dwbuffer, _dataFormat, null, false);
        }

        public string ExportPlain(bool primaryData, bool filterData, bool deleteData, bool dwcdata)
        {
            // No setting is passed here either, so the exporter gets its default null.
            return _dataSource.Exporter.Export(false, false, primaryData, filterData, deleteData, dwcdata, _dataFormat);
        }

        public string ExportPlain(DwBuffer dwbuffer)
        {
            return ExportPlain(dwbuffer, -1);
        }

        public string ExportPlain(DwBuffer dwbuffer, int startRow)
        {
            return ExportPlain(dwbuffer, startRow, -1);
        }

        public string ExportPlain(DwBuffer dwbuffer, int startRow, int endRow)
        {
            return ExportPlain(dwbuffer, startRow, endRow, -1);
        }

        public string ExportPlain(DwBuffer dwbuffer, int startRow, int endRow, int startColumn)
        {
            return ExportPlain(dwbuffer, startRow, endRow, startColumn, -1);
        }

        public string ExportPlain(DwBuffer dwbuffer, int startRow, int endRow, int startColumn, int endColumn)
        {
            var setting = new DataFormatSetting
            {
                StartRow = startRow,
                EndRow = endRow,
                StartProperty = startColumn,
                EndProperty = endColumn
            };
            // Same as the standard ranged form but without a mapping method and with
            // isStandardFormat false.
            return _dataSource.Exporter.Export(false, false, dwbuffer, _dataFormat, setting);
        }

        public string Export(bool colheading = true)
        {
            // True gives standard output keyed by MappingMethod.Key; false gives plain primary
            // rows, all of them rather than only changed ones.
            return colheading ? Export(MappingMethod.Key) : ExportPlain(DwBuffer.Primary, false);
        }

        public string Export(int startRow, int endRow, bool colheading = true)
        {
            // Column bounds are left at -1 on both paths.
            return colheading ? Export(DwBuffer.Primary, startRow, endRow, MappingMethod.Key) 
                : ExportPlain(DwBuffer.Primary, startRow, endRow);
        }

        public string Export(int startRow, int endRow, int startColumn, int endColumn, bool colheading = true)
        {
            return colheading ? Export(DwBuffer.Primary, startRow, endRow, startColumn, endColumn, MappingMethod.Key) :
                ExportPlain(DwBuffer.Primary, startRow, endRow, startColumn, endColumn);
        }

        /// <summary>
        /// Passes straight through. The buffer exporter then selects a provider as for non-standard
        /// output with no setting.
        /// </summary>
        public string ExportRow(int row, DwBuffer dwBuffer = DwBuffer.Primary)
        {
            return _dataSource.Exporter.ExportRow(row, _dataFormat, dwBuffer);
        }

        #endregion IDwDataExporter
    }
}
