/*
 * Maps the text export overloads onto the data source's exporter, always with the Text format.
 * There are three families: Export with a MappingMethod, ExportPlain without one, and Export with
 * a colheading flag. Range overloads fill each omitted bound with -1 and finish in a
 * DataFormatSetting, while the buffer-flag overloads select primary, filter, delete and DWC data
 * instead. Every exporter call here passes false as its first flag, whether mapped or plain.
 */
using RalmeLia.Data;

namespace DallaVo.Data
{
    internal class DwTextExporter : IDwDataExporter
    {
        private readonly IDataSource _dataSource;
        private readonly DataFormat _dataFormat = DataFormat.Text;

        public DwTextExporter(IDataSource dataSource)
        {
            _dataSource = dataSource;
        }

        /// <summary>
        /// Example: Export(mapping) reaches the six-argument overload as Primary, with rows and
        /// columns -1 and the mapping carried in the setting.
        /// </summary>
        public string Export(MappingMethod importMapping)
        {
            return Export(DwBuffer.Primary, -1, -1, -1, -1, importMapping);
        }
        /// <summary>
        /// Exports primary, filter and delete data but not DWC data, with changedOnly passed
        /// through and only the mapping in the setting.
        /// </summary>
        public string Export(bool changedOnly, MappingMethod importMapping)
        {
            var exporter = _dataSource.Exporter;
            return exporter.Export(false, changedOnly, true, true, true, false, _dataFormat, new DataFormatSetting { MappingMethod = importMapping });
        }
        public string Export(DwBuffer dwbuffer, bool changedOnly, MappingMethod importMapping)
        {
            var exporter = _dataSource.Exporter;
            return exporter.Export(false, changedOnly, dwbuffer, _dataFormat, new DataFormatSetting { MappingMethod = importMapping });
        }
        /// <summary>
        /// changedOnly is fixed at false here; the four flags choose which data is written.
        /// </summary>
        public string Export(bool primaryData, bool filterData, bool deleteData, bool dwcdata, MappingMethod importMapping)
        {
            var exporter = _dataSource.Exporter;
            return exporter.Export(false, false, primaryData, filterData, deleteData, dwcdata, _dataFormat, new DataFormatSetting { MappingMethod = importMapping });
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
        /// <summary>
        /// All mapped range overloads end here, and the mapping travels in the same setting as the
        /// bounds.
        /// </summary>
        public string Export(DwBuffer dwbuffer, int startRow, int endRow, int startColumn, int endColumn, MappingMethod importMapping)
        {
            DataFormatSetting setting = new DataFormatSetting
            {
                StartRow = startRow,
                EndRow = endRow,
                StartProperty = startColumn,
                EndProperty = endColumn,
                MappingMethod = importMapping
            };

            return _dataSource.Exporter.Export(false, false, dwbuffer, _dataFormat, setting);
        }


        public string ExportPlain()
        {
            return ExportPlain(DwBuffer.Primary, -1, -1, -1, -1);
        }
        /// <summary>
        /// Same data choice as the mapped changedOnly overload, but no setting is passed at all.
        /// </summary>
        public string ExportPlain(bool changedOnly)
        {
            return _dataSource.Exporter.Export(false, changedOnly, true, true, true, false, _dataFormat);
        }
        public string ExportPlain(DwBuffer dwbuffer, bool changedOnly)
        {
            return _dataSource.Exporter.Export(false, changedOnly, dwbuffer, _dataFormat);
        }

        public string ExportPlain(bool primaryData, bool filterData, bool deleteData, bool dwcdata)
        {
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

        /// <summary>
        /// All plain range overloads end here; the setting holds bounds only, so the mapping stays
        /// at the setting's default.
        /// </summary>
        public string ExportPlain(DwBuffer dwbuffer, int startRow, int endRow, int startColumn, int endColumn)
        {
            var setting = new DataFormatSetting { StartRow = startRow, EndRow = endRow, StartProperty = startColumn, EndProperty = endColumn };

            return _dataSource.Exporter.Export(false, false, dwbuffer, _dataFormat, setting);
        }

        /// <summary>
        /// Example: Export() becomes Export(-1, -1, true) and then the four-bound overload with
        /// every bound -1 and colheading true.
        /// </summary>
        public string Export(bool colheading = true)
        {
            return Export(-1, -1, colheading);
        }

        public string Export(int startRow, int endRow, bool colheading = true)
        {
            return Export(startRow, endRow, -1, -1, colheading);
        }

        public string Export(int startRow, int endRow, int startColumn, int endColumn, bool colheading = true)
        {
            var setting = new DataFormatSetting
            {
                StartRow = startRow,
                EndRow = endRow,
                StartProperty = startColumn,
                EndProperty = endColumn
            };

            // Unlike the other overloads, this one passes colheading on to the exporter after an
            // extra false flag, always for the Primary buffer.
            return _dataSource.Exporter.Export(false, false, DwBuffer.Primary, _dataFormat, setting, false, colheading);
        }

        /// <summary>
        /// Exports one row of a buffer, Primary unless stated, with no setting.
        /// </summary>
        public string ExportRow(int row, DwBuffer dwBuffer = DwBuffer.Primary)
        {
            return _dataSource.Exporter.ExportRow(row, _dataFormat, dwBuffer);

        }

    }
}
