/*
 * Routes JSON import requests to the data source's importer, always passing the JSON format held
 * in _dataFormat. Shorter Import overloads fill each omitted argument with -1 and the Primary
 * buffer, then chain down to the seven-argument overload, which packs rows, columns and the DW
 * start column into a DataFormatSetting. ImportByKey overloads instead build a setting that
 * explicitly asks for key mapping. Import(text) and ImportRow call the importer without a setting,
 * and every method returns the importer's integer result unchanged.
 */
using RalmeLia.Data;

namespace DallaVo.Data
{
    internal class DwJsonImporter : IDwDataImporter
    {
        private readonly IDataSource _dataStore;
        private readonly DataFormat _dataFormat = DataFormat.Json;

        public DwJsonImporter(IDataSource dataSource)
        {
            _dataStore = dataSource;
        }

        /// <summary>
        /// Example: Import(json, 3) reaches the seven-argument overload as Primary, startRow 3,
        /// endRow -1, startColumn -1, endColumn -1 and dwStartColumn -1.
        /// </summary>
        public int Import(string text, int startRow, int endRow = -1)
        {
            return Import(text, DwBuffer.Primary, startRow, endRow, -1);
        }

        public int Import(string text, int startRow, int endRow, int startColumn, int endColumn)
        {
            return Import(text, DwBuffer.Primary, startRow, endRow, startColumn, endColumn);
        }

        /// <summary>
        /// Passes neither a setting nor a buffer, unlike the ranged overloads, which end with an
        /// explicit DataFormatSetting.
        /// </summary>
        public int Import(string text)
        {
            return _dataStore.Importer.Import(text, _dataFormat);
        }

        public int Import(string text, DwBuffer dwbuffer)
        {
            return Import(text, dwbuffer, -1);
        }

        public int Import(string text, DwBuffer dwbuffer, int startRow)
        {
            return Import(text, dwbuffer, startRow, -1);
        }

        public int Import(string text, DwBuffer dwbuffer, int startRow, int endRow)
        {
            return Import(text, dwbuffer, startRow, endRow, -1);
        }

        public int Import(string text, DwBuffer dwbuffer, int startRow, int endRow, int startColumn)
        {
            return Import(text, dwbuffer, startRow, endRow, startColumn, -1);
        }

        public int Import(string text, DwBuffer dwbuffer, int startRow, int endRow, int startColumn, int endColumn)
        {
            return Import(text, dwbuffer, startRow, endRow, startColumn, endColumn, -1);
        }

        /// <summary>
        /// Every ranged overload ends here; -1 is the value the shorter overloads pass for each
        /// bound they omit, and the buffer is handed to the importer beside the setting.
        /// </summary>
        public int Import(string text, DwBuffer dwbuffer, int startRow, int endRow, int startColumn, int endColumn, int dwStartColumn)
        {
            DataFormatSetting setting = new DataFormatSetting { StartRow = startRow, EndRow = endRow, StartProperty = startColumn, EndProperty = endColumn, DwStartColumn = dwStartColumn };
            return _dataStore.Importer.Import(text, _dataFormat, setting, dwbuffer);
        }


        /// <summary>
        /// IsSpecifyMappingMethod and MappingMethod are set together to request key mapping; no
        /// buffer is passed, unlike the ranged ImportByKey below.
        /// </summary>
        public int ImportByKey(string text)
        {
            var setting = new DataFormatSetting
            {
                IsSpecifyMappingMethod = true,
                MappingMethod = MappingMethod.Key
            };
            return _dataStore.Importer.Import(text, _dataFormat, setting);
        }

        public int ImportByKey(string text, DwBuffer dwbuffer)
        {
            return ImportByKey(text, dwbuffer, -1);
        }

        public int ImportByKey(string text, DwBuffer dwbuffer, int startRow)
        {
            return ImportByKey(text, dwbuffer, startRow, -1);
        }

        /// <summary>
        /// The shorter ImportByKey overloads chain here with -1 for omitted rows; columns and DW
        /// start column stay at the setting's defaults.
        /// </summary>
        public int ImportByKey(string text, DwBuffer dwbuffer, int startRow, int endRow)
        {
            DataFormatSetting setting = new DataFormatSetting
            {
                StartRow = startRow, 
                EndRow = endRow,
                IsSpecifyMappingMethod = true,
                MappingMethod = MappingMethod.Key
            };
            return _dataStore.Importer.Import(text, _dataFormat, setting, dwbuffer);
        }

        /// <summary>
        /// Imports into the given row number of one buffer, Primary unless stated.
        /// </summary>
        public int ImportRow(string text, int row, DwBuffer dwBuffer = DwBuffer.Primary)
        {
            return _dataStore.Importer.ImportRow(text, row, _dataFormat, dwBuffer);
        }
    }
}
