/*
 * Extension methods that move DataTables in and out of packed data. Both GetDataTable overloads
 * fetch the raw string stored under the key, import it using the source's own format into a new
 * table, and return that table. The import runs under a setting that forces the given mapping
 * method. GetDataExporter and GetDataImporter wrap a Dw exporter or importer for the same table in
 * a JSON or XML adapter. Any other format throws NotSupportedException.
 */
using System.Data;
using RalmeLia.Commons;
using RalmeLia.Data;

namespace DallaVo.Data;

public static class DwDataTableExtensions
{
    public static DataTable GetDataTable(this IDataUnpacker dataUnPackage, string key, MappingMethod importMapping)
    {
        Check.NotNull(dataUnPackage, nameof(dataUnPackage));
        Check.NotNull(key, nameof(key));

        var dataTable = new DataTable();
        var setting = new DataFormatSetting()
        {
            IsSpecifyMappingMethod = true,
            MappingMethod = importMapping
        };
        var importer = new DwDataTableImporter(dataTable);

        // Import's row-count return value is discarded because the table is filled in place.
        importer.Import(dataUnPackage.GetRaw(key), dataUnPackage.DataFormat, setting);

        return dataTable;
    }

    public static DataTable GetDataTable(this IDataPacker dataPacker, string key, MappingMethod importMapping)
    {
        Check.NotNull(dataPacker, nameof(dataPacker));
        Check.NotNull(key, nameof(key));

        var dataTable = new DataTable();
        var setting = new DataFormatSetting()
        {
            IsSpecifyMappingMethod = true,
            MappingMethod = importMapping
        };
        var importer = new DwDataTableImporter(dataTable);

        // This is the same flow as the unpacker overload, but the raw text and the format come
        // from the packer.
        importer.Import(dataPacker.GetRaw(key), dataPacker.DataFormat, setting);

        return dataTable;
    }

    public static IDataExporter GetDataExporter(this DataTable dataTable, DataFormat dataFormat)
    {
        switch (dataFormat)
        {
            case DataFormat.Json:
                // The inner exporter and the adapter both hold this same table instance.
                return new DataTableJsonExporter(new DwDataTableExporter(dataTable), dataTable);
            case DataFormat.Xml:
                return new DataTableXmlExporter(new DwDataTableExporter(dataTable), dataTable);
            default:
                throw new NotSupportedException();
        }
    }

    public static IDataImporter GetDataImporter(this DataTable dataTable, DataFormat dataFormat)
    {
        switch (dataFormat)
        {
            case DataFormat.Json:
                return new DataTableJsonImporter(new DwDataTableImporter(dataTable));
            case DataFormat.Xml:
                return new DataTableXmlImporter(new DwDataTableImporter(dataTable));
            default:
                throw new NotSupportedException();
        }
    }
}
