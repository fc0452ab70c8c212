/*
 * Selects a format-specific exporter or importer once, at construction, and forwards every call to
 * it unchanged. DwDataExporter and DwDataImporter each take an IDataSource and a DataFormat. Each
 * builds a JSON, XML or text implementation over that same source and keeps it in a readonly
 * field, so an instance's format cannot change after creation. Both classes implement the same
 * interface as the object they wrap, so a wrapper can stand wherever that interface is expected.
 * Neither class checks or transforms arguments or results; ranges, buffers and mapping methods are
 * interpreted entirely by the wrapped implementation.
 */
using System;
using RalmeLia.Data;

namespace DallaVo.Data
{
    internal class DwDataExporter : IDwDataExporter
    {
        /// <summary>
        /// Set exactly once by the constructor switch; every Export and ExportPlain overload
        /// delegates here, so its format decides the shape of all output.
        /// </summary>
        private readonly IDwDataExporter _exporter;
        
        public DwDataExporter(IDataSource dataSource, DataFormat dataFormat)
        {
            // Json, Xml and Text are the handled formats; the data source is handed on so the
            // exporter reads the same data the caller supplied.
            switch (dataFormat)
            {
                case DataFormat.Json:
                    _exporter = new DwJsonExporter(dataSource);
                    break;
                case DataFormat.Xml:
                    _exporter = new DwXmlExporter(dataSource);
                    break;
                case DataFormat.Text:
                    _exporter = new DwTextExporter(dataSource);
                    break;
                default:
                    // Any other DataFormat value, including one cast from an undefined integer,
                    // throws here with the value's name or number as the message, so no instance
                    // is ever built with a null exporter.
                    throw new NotSupportedException(dataFormat.ToString());
            }
        }
        
        /// <summary>
        /// Calls made through this class use this default of true and pass it on explicitly, so any
        /// default declared on the wrapped implementation has no effect for them.
        /// </summary>
        public string Export(bool colheading = true)
        {
            return _exporter.Export(colheading);
        }

        public string Export(int startRow, int endRow, bool colheading = true)
        {
            return _exporter.Export(startRow, endRow, colheading);
        }

        public string Export(int startRow, int endRow, int startColumn, int endColumn, bool colheading = true)
        {
            return _exporter.Export(startRow, endRow, startColumn, endColumn, colheading);
        }

        public string Export(MappingMethod importMapping)
        {
            return _exporter.Export(importMapping);
        }

        public string Export(bool changedOnly, MappingMethod importMapping)
        {
            return _exporter.Export(changedOnly, importMapping);
        }

        /// <summary>
        /// Overloads taking a DwBuffer and a MappingMethod only forward these values; which rows
        /// count as changed and how mapping applies are decided by the wrapped exporter.
        /// </summary>
        public string Export(DwBuffer dwbuffer, bool changedOnly, MappingMethod importMapping)
        {
            return _exporter.Export(dwbuffer, changedOnly, importMapping);
        }

        public string Export(bool primaryData, bool filterData, bool deleteData, bool dwcdata,
            MappingMethod importMapping)
        {
            return _exporter.Export(primaryData, filterData, deleteData, dwcdata, importMapping);
        }

        public string Export(DwBuffer dwbuffer, MappingMethod importMapping)
        {
            return _exporter.Export(dwbuffer, importMapping);
        }
        
        public string Export(DwBuffer dwbuffer, int startRow, MappingMethod importMapping)
        {
            return _exporter.Export(dwbuffer, startRow, importMapping);
        }

        public string Export(DwBuffer dwbuffer, int startRow, int endRow, MappingMethod importMapping)
        {
            return _exporter.Export(dwbuffer, startRow, endRow, importMapping);
        }

        public string Export(DwBuffer dwbuffer, int startRow, int endRow, int startColumn, MappingMethod importMapping)
        {
            return _exporter.Export(dwbuffer, startRow, endRow, startColumn, importMapping);
        }

        public string Export(DwBuffer dwbuffer, int startRow, int endRow, int startColumn, int endColumn, MappingMethod importMapping)
        {
            return _exporter.Export(dwbuffer, startRow, endRow, startColumn, endColumn, importMapping);
        }

        /// <summary>
        /// The ExportPlain family mirrors the Export overloads without column-heading or mapping
        /// arguments, again with no processing in this class.
        /// </summary>
        public string ExportPlain()
        {
            return _exporter.ExportPlain();
        }

        public string ExportPlain(bool changedOnly)
        {
            return _exporter.ExportPlain(changedOnly);
        }

        public string ExportPlain(DwBuffer dwbuffer, bool changedOnly)
        {
            return _exporter.ExportPlain(dwbuffer, changedOnly);
        }

        public string ExportPlain(bool primaryData, bool filterData, bool deleteData, bool dwcdata)
        {
            return _exporter.ExportPlain(primaryData, filterData, deleteData, dwcdata);
        }

        public string ExportPlain(DwBuffer dwbuffer)
        {
            return _exporter.ExportPlain(dwbuffer);
        }
        
        public string ExportPlain(DwBuffer dwbuffer, int startRow)
        {
            return _exporter.ExportPlain(dwbuffer, startRow);
        }
        
        public string ExportPlain(DwBuffer dwbuffer, int startRow, int endRow)
        {
            return _exporter.ExportPlain(dwbuffer, startRow, endRow);
        }

        public string ExportPlain(DwBuffer dwbuffer, int startRow, int endRow, int startColumn)
        {
            return _exporter.ExportPlain(dwbuffer, startRow, endRow, startColumn);
        }

        public string ExportPlain(DwBuffer dwbuffer, int startRow, int endRow, int startColumn, int endColumn)
        {
            return _exporter.ExportPlain(dwbuffer, startRow, endRow, startColumn, endColumn);
        }

        /// <summary>
        /// Primary is the buffer used when the caller names none; the row number is passed through
        /// with no range check here.
        /// </summary>
        public string ExportRow(int row, DwBuffer dwBuffer = DwBuffer.Primary)
        {
            return _exporter.ExportRow(row, dwBuffer);
        }
    }

    internal class DwDataImporter : IDwDataImporter
    {
        /// <summary>
        /// Chosen once in the constructor, like the exporter field, and never replaced.
        /// </summary>
        private readonly IDwDataImporter  _importer;

        public DwDataImporter(IDataSource dataSource, DataFormat dataFormat)
        {
            switch (dataFormat)
            {
                case DataFormat.Json:
                    _importer = new DwJsonImporter(dataSource);
                    break;
                case DataFormat.Xml:
                    _importer = new DwXmlImporter(dataSource);
                    break;
                case DataFormat.Text:
                    _importer = new DwTextImporter(dataSource);
                    break;
                default:
                    // Unsupported formats throw immediately, so construction either yields a
                    // working importer or fails.
                    throw new NotSupportedException(dataFormat.ToString());
            }
        }

        /// <summary>
        /// An endRow of -1 is the default when only a start row is given and is forwarded as is;
        /// the returned int comes straight from the wrapped importer.
        /// </summary>
        public int Import(string text, int startRow, int endRow = -1)
        {
            return _importer.Import(text, startRow, endRow);
        }

        public int Import(string text, int startRow, int endRow, int startColumn, int endColumn)
        {
            return _importer.Import(text, startRow, endRow, startColumn, endColumn );
        }

        public int Import(string text)
        {
            return _importer.Import(text);
        }

        public int Import(string text, DwBuffer dwbuffer)
        {
            return _importer.Import(text, dwbuffer );
        }
        public int Import(string text, DwBuffer dwbuffer, int startRow)
        {
            return _importer.Import(text, dwbuffer, startRow);
        }

        public int Import(string text, DwBuffer dwbuffer, int startRow, int endRow)
        {
            return _importer.Import(text, dwbuffer, startRow, endRow);
        }

        public int Import(string text, DwBuffer dwbuffer, int startRow, int endRow, int startColumn)
        {
            return _importer.Import(text, dwbuffer, startRow, endRow, startColumn);
        }
        
        public int Import(string text, DwBuffer dwbuffer, int startRow, int endRow, int startColumn, int endColumn)
        {
            return _importer.Import(text, dwbuffer, startRow, endRow, startColumn, endColumn);
        }

        public int Import(string text, DwBuffer dwbuffer, int startRow, int endRow, int startColumn, int endColumn, int dwStartColumn)
        {
            return _importer.Import(text, dwbuffer, startRow, endRow, startColumn, endColumn, dwStartColumn);
        }

        /// <summary>
        /// ImportByKey overloads forward to the key-based path of the wrapped importer, taking the
        /// same buffer and row arguments as Import.
        /// </summary>
        public int ImportByKey(string text)
        {
            return _importer.ImportByKey(text);
        }

        public int ImportByKey(string text, DwBuffer dwbuffer)
        {
            return _importer.ImportByKey(text, dwbuffer);
        }

        public int ImportByKey(string text, DwBuffer dwbuffer, int startRow)
        {
            return _importer.ImportByKey(text, dwbuffer, startRow);
        }

        public int ImportByKey(string text, DwBuffer dwbuffer, int startRow, int endRow)
        {
            return _importer.ImportByKey(text, dwbuffer, startRow, endRow);
        }

        /// <summary>
        /// Unlike ExportRow, the buffer has no default here, so callers always name it.
        /// </summary>
        public int ImportRow(string text, int row, DwBuffer dwBuffer)
        {
            return _importer.ImportRow(text, row, dwBuffer);
        }
    }
}
