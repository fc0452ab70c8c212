/*
 * Maps the XML export overloads onto the data source's exporter, always with the Xml format. The
 * mapped Export overloads pass true as the exporter's first flag and the ExportPlain overloads
 * pass false, so the two families differ by more than the mapping. Range overloads fill each
 * omitted bound with -1 and end in a DataFormatSetting. The colheading overloads build nothing
 * themselves: true routes to a mapped Export with the default mapping, and false routes to an
 * ExportPlain overload.
 */
using RalmeLia.Data;

namespace DallaVo.Data
{

    internal class DwXmlExporter : IDwDataExporter
    {
        private readonly IDataSource _dataSource;
        private readonly DataFormat _dataFormat = DataFormat.Xml;

        public DwXmlExporter(IDataSource dataSource)
        {
            _dataSource = dataSource;
        }

        /// <summary>
        /// Example: Export(mapping) reaches the six-argument overload as Primary with every bound
        /// -1.
        /// </summary>
        public string Export(MappingMethod importMapping)
        {
            return Export(DwBuffer.Primary, -1, -1, -1, -1, importMapping);
        }
        /// <summary>
        /// Exports primary, filter and delete data but not DWC data, with changedOnly passed
        /// through.
        /// </summary>
        public string Export(bool changedOnly, MappingMethod importMapping)
        {
            var exporter = _dataSource.Exporter;
            return exporter.Export(true, changedOnly, true, true, true, false, _dataFormat, new DataFormatSetting { MappingMethod = importMapping });
        }
        public string Export(DwBuffer dwbuffer, bool changedOnly, MappingMethod importMapping)
        {
            var exporter = _dataSource.Exporter;
            return exporter.Export(true, changedOnly, dwbuffer, _dataFormat, new DataFormatSetting { MappingMethod = importMapping });
        }
        public string Export(bool primaryData, bool filterData, bool deleteData, bool dwcdata, MappingMethod importMapping)
        {
            var exporter = _dataSource.Exporter;
            return exporter.Export(true, false, primaryData, filterData, deleteData, dwcdata, _dataFormat, new DataFormatSetting { MappingMethod = importMapping });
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
        /// All mapped range overloads end here; the first flag is true, unlike on the plain path
        /// below.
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

            return _dataSource.Exporter.Export(true, false, dwbuffer, _dataFormat, setting);
        }


        public string ExportPlain()
        {
            return ExportPlain(DwBuffer.Primary, -1, -1, -1, -1); 
        }
        /// <summary>
        /// No setting is passed; the data choice matches the mapped changedOnly overload apart from
        /// the first flag.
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
        /// All plain range overloads end here; the setting holds bounds only.
        /// </summary>
        public string ExportPlain(DwBuffer dwbuffer, int startRow, int endRow, int startColumn, int endColumn)
        {
            var setting = new DataFormatSetting { StartRow = startRow, EndRow = endRow, StartProperty = startColumn, EndProperty = endColumn };

            return _dataSource.Exporter.Export(false, false, dwbuffer, _dataFormat, setting);
        }

        /// <summary>
        /// true goes through Export with the default mapping down to the six-argument overload with
        /// all bounds -1. false resolves to ExportPlain(DwBuffer, bool) with changedOnly false,
        /// which passes no setting at all.
        /// </summary>
        public string Export(bool colheading = true)
        {
            return colheading ? Export(default(MappingMethod)) : ExportPlain(DwBuffer.Primary, false);
        }

        /// <summary>
        /// Example: Export(1, 5, false) becomes ExportPlain(Primary, 1, 5) and then the
        /// five-argument plain overload with both column bounds -1.
        /// </summary>
        public string Export(int startRow, int endRow, bool colheading = true)
        {
            return colheading ? Export(DwBuffer.Primary, startRow, endRow, default(MappingMethod)) : ExportPlain(DwBuffer.Primary, startRow, endRow);
        }

        /// <summary>
        /// Same choice with column bounds; both branches carry all four bounds to their final
        /// overloads.
        /// </summary>
        public string Export(int startRow, int endRow, int startColumn, int endColumn, bool colheading = true)
        {
            return colheading ? Export(DwBuffer.Primary, startRow, endRow, startColumn, endColumn, default(MappingMethod)) : ExportPlain(DwBuffer.Primary, startRow, endRow, startColumn, endColumn);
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
