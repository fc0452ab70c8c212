/*
 * Maps the text import overloads onto the data source's importer, always with the Text format.
 * Ranged overloads fill each omitted argument with -1 and the Primary buffer and end in the
 * seven-argument Import. The ImportByKey overloads set no mapping method, unlike the JSON
 * importer: ImportByKey(text) passes no setting at all, and the ranged ImportByKey sets rows only.
 */
using RalmeLia.Data;

namespace DallaVo.Data
{
    internal class DwTextImporter : IDwDataImporter
    {
        private readonly IDataSource _dataSource;
        private readonly DataFormat _dataFormat = DataFormat.Text;

        public DwTextImporter(IDataSource dataSource)
        {
            _dataSource = dataSource;
        }

        /// <summary>
        /// Example: Import(text, 2) reaches the seven-argument overload as Primary, startRow 2 and
        /// -1 for every other bound.
        /// </summary>
        public int Import(string text, int startRow, int endRow = -1)
        {
            return Import(text, startRow, endRow, -1, -1);
        }

        public int Import(string text, int startRow, int endRow, int startColumn, int endColumn)
        {
            return Import(text, DwBuffer.Primary, startRow, endRow, startColumn, endColumn, -1);
        }

        /// <summary>
        /// Goes through the ranged path with every bound -1, whereas ImportByKey(text) passes no
        /// setting or buffer.
        /// </summary>
        public int Import(string text)
        {
            return Import(text, -1, -1);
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
        /// All ranged Import overloads end here with bounds, DW start column and buffer.
        /// </summary>
        public int Import(string text, DwBuffer dwbuffer, int startRow, int endRow, int startColumn, int endColumn, int dwStartColumn)
        {
            var setting = new DataFormatSetting { StartRow = startRow, EndRow = endRow, StartProperty = startColumn, EndProperty = endColumn, DwStartColumn = dwStartColumn };
            return _dataSource.Importer.Import(text, _dataFormat, setting, dwbuffer);
        }

        public int ImportByKey(string text)
        {
            return _dataSource.Importer.Import(text, _dataFormat);
        }

        public int ImportByKey(string text, DwBuffer dwbuffer)
        {
            return ImportByKey(text, dwbuffer, -1);
        }

        public int ImportByKey(string text, DwBuffer dwbuffer, int startRow)
        {
            return ImportByKey(text, dwbuffer, startRow, -1);
        }

        public int ImportByKey(string text, DwBuffer dwbuffer, int startRow, int endRow)
        {
            // Only rows are set; columns, DW start column and mapping keep the setting's defaults.
            var setting = new DataFormatSetting { StartRow = startRow, EndRow = endRow };
            return _dataSource.Importer.Import(text, _dataFormat, setting, dwbuffer);
        }

        /// <summary>
        /// Imports into one row of a buffer, Primary unless stated.
        /// </summary>
        public int ImportRow(string text, int row, DwBuffer dwBuffer = DwBuffer.Primary)
        {
            return _dataSource.Importer.ImportRow(text, row, _dataFormat, dwBuffer);
        }
    }
}
