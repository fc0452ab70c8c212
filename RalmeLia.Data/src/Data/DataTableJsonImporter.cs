/*
 * JSON facade over IDataTableImporter. Each Import overload fills omitted bounds with -1 and packs
 * them into a DataFormatSetting. ImportByKey sets only the row range and asks for key-based
 * mapping.
 */
using System.Data;

namespace RalmeLia.Data;

internal class DataTableJsonImporter : IDataImporter
{
    private readonly IDataTableImporter _importer;

    private readonly DataFormat _dataFormat = DataFormat.Json;

    public DataTableJsonImporter(DataTable dataTable)
    {
        _importer = new DataTableImporter(dataTable);
    }

    /// <summary>
    /// Accepts any importer, so this path does not require a DataTable.
    /// </summary>
    public DataTableJsonImporter(IDataTableImporter importer)
    {
        _importer = importer;
    }

    public int Import(string text)
    {
        return Import(text, -1);
    }

    public int Import(string text, int startRow)
    {
        return Import(text, startRow, -1);
    }

    public int Import(string text, int startRow, int endRow)
    {
        return Import(text, startRow, endRow, -1);
    }

    public int Import(string text, int startRow, int endRow, int startProperty)
    {
        return Import(text, startRow, endRow, startProperty, -1);
    }

    public int Import(string text, int startRow, int endRow, int startProperty, int endProperty)
    {
        // A setting with StartRow 5 and EndRow 2 is rejected with ArgumentException by the import
        // check before parsing; -1 on either side skips that check.
        DataFormatSetting setting = new DataFormatSetting
        {
            StartRow = startRow,
            EndRow = endRow,
            StartProperty = startProperty,
            EndProperty = endProperty
        };
        return _importer.Import(text, _dataFormat, setting);
    }

    public int ImportByKey(string text)
    {
        return ImportByKey(text, -1);
    }

    public int ImportByKey(string text, int startRow)
    {
        return ImportByKey(text, startRow, -1);
    }

    public int ImportByKey(string text, int startRow, int endRow)
    {
        // IsSpecifyMappingMethod is set alongside MappingMethod.Key to request mapping by name.
        // The property range stays at the setting's defaults.
        DataFormatSetting setting = new DataFormatSetting
        {
            StartRow = startRow,
            EndRow = endRow,
            IsSpecifyMappingMethod = true,
            MappingMethod = MappingMethod.Key
        };
        return _importer.Import(text, _dataFormat, setting);
    }
}
