/*
 * Maps a family of XML import overloads onto the data source's importer. Each shorter overload
 * fills its missing arguments with -1 and calls the next longer one. The longest overload packs
 * the start and end rows, the start and end properties and the DataWindow start column into a
 * DataFormatSetting. The ImportByKey variants mark their setting for key mapping instead, and
 * every call passes DataFormat.Xml.
 */
using RalmeLia.Data;

namespace DallaVo.Data
{
    internal class DwXmlImporter : IDwDataImporter
    {
        private readonly IDataSource _dataSource;

        private readonly DataFormat _dataFormat = DataFormat.Xml;

        public DwXmlImporter(IDataSource dataSource)
        {
            _dataSource = dataSource;
        }

        public int Import(string text, int startRow, int endRow = -1)
        {
            // Row-range overloads without a buffer argument target the Primary buffer.
            return Import(text, DwBuffer.Primary, startRow, endRow);
        }

        public int Import(string text, int startRow, int endRow, int startColumn, int endColumn)
        {
            return Import(text, DwBuffer.Primary, startRow, endRow, startColumn, endColumn);
        }

        public int Import(string text)
        {
            // The text-only overload passes no setting and no buffer, leaving both to the
            // importer.
            return _dataSource.Importer.Import(text, _dataFormat);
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

        public int Import(string text, DwBuffer dwbuffer, int startRow, int endRow, int startColumn, int endColumn, int dwStartColumn)
        {
            // Each -1 filled in by the shorter overloads reaches the importer unchanged inside
            // this setting.
            var setting = new DataFormatSetting
            {
                StartRow = startRow,
                EndRow = endRow,
                StartProperty = startColumn,
                EndProperty = endColumn,
                DwStartColumn = dwStartColumn,
            };

            return _dataSource.Importer.Import(text, _dataFormat, setting, dwbuffer);
        }

        public int ImportByKey(string text)
        {
            // Key mapping is requested with no row range and no buffer argument.
            var setting = new DataFormatSetting
            {
                IsSpecifyMappingMethod = true,
                MappingMethod = MappingMethod.Key
            };
            return _dataSource.Importer.Import(text, _dataFormat, setting);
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
            // Unlike the text-only variant, this one sets a row range and passes the buffer. A
            // StartRow or EndRow of -1 comes from the shorter ImportByKey overloads.
            var setting = new DataFormatSetting
            {
                StartRow = startRow,
                EndRow = endRow,
                IsSpecifyMappingMethod = true,
                MappingMethod = MappingMethod.Key
            };
            return _dataSource.Importer.Import(text, _dataFormat, setting, dwbuffer);
        }

        public int ImportRow(string text, int row, DwBuffer dwBuffer = DwBuffer.Primary)
        {
            // A single row is imported into the given buffer, Primary by default, without a
            // setting.
            return _dataSource.Importer.ImportRow(text, row, _dataFormat, dwBuffer);
        }
    }
}
