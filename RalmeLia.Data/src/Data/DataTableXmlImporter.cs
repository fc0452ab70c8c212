/*
 * XML facade over IDataTableImporter. Import overloads supply -1 for unspecified row and property
 * bounds before building a DataFormatSetting. ImportByKey passes only row bounds plus key-based
 * mapping.
 */
using System.Data;

namespace RalmeLia.Data;

internal class DataTableXmlImporter : IDataImporter
{
    private readonly IDataTableImporter _importer;

    private readonly DataFormat _dataFormat = DataFormat.Xml;

    public DataTableXmlImporter(DataTable dataTable)
    {
        _importer = new DataTableImporter(dataTable);
    }

    /// <summary>
    /// Lets callers supply their own importer instead of one bound to a DataTable.
    /// </summary>
    public DataTableXmlImporter(IDataTableImporter importer)
    {
        _importer = importer;
    }

    public int Import(string text)
    {
        return this.Import(text, -1);
    }

    public int Import(string text, int startRow)
    {
        return this.Import(text, startRow, -1);
    }

    public int Import(string text, int startRow, int endRow)
    {
        return this.Import(text, startRow, endRow, -1);
    }

    public int Import(string text, int startRow, int endRow, int startProperty)
    {
        return this.Import(text, startRow, endRow, startProperty, -1);
    }

    public int Import(string text, int startRow, int endRow, int startProperty, int endProperty)
    {
        // Bounds are validated by the import check before parsing; StartProperty 3 with
        // EndProperty 1 raises ArgumentException.
        DataFormatSetting setting = new DataFormatSetting()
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
        return this.ImportByKey(text, -1);
    }

    public int ImportByKey(string text, int startRow)
    {
        return this.ImportByKey(text, startRow, -1);
    }

    public int ImportByKey(string text, int startRow, int endRow)
    {
        // Both mapping fields are set, so the setting requests key mapping explicitly. Property
        // bounds are left at their defaults.
        DataFormatSetting setting = new DataFormatSetting()
        {
            StartRow = startRow,
            EndRow = endRow,
            IsSpecifyMappingMethod = true,
            MappingMethod = MappingMethod.Key
        };
        return _importer.Import(text, _dataFormat, setting);
    }
}
