/*
 * JSON facade over DataTableExporter. The Export methods prefer an injected exporter when one was
 * given and otherwise use the plain exporter, while ExportPlain always uses the plain one. Range
 * overloads chain down to the four-argument form, using -1 for each omitted bound, and pack the
 * bounds into a DataFormatSetting.
 */
using System.Data;

namespace RalmeLia.Data;

internal class DataTableJsonExporter : IDataExporter
{
    private readonly IDataTableExporter _exporter;
    /// <summary>
    /// This is always created, while _exporter stays null unless the two-argument constructor is
    /// used.
    /// </summary>
    private readonly IDataTableExporter _plainExporter;

    private readonly DataFormat _dataFormat = DataFormat.Json;

    public DataTableJsonExporter(DataTable dataTable)
    {
        _plainExporter = new DataTableExporter(dataTable);
    }

    /// <summary>
    /// Chaining to this(dataTable) ensures the plain exporter exists even when an exporter is
    /// injected.
    /// </summary>
    public DataTableJsonExporter(IDataTableExporter exporter, DataTable dataTable) : this(dataTable)
    {
        _exporter = exporter;
    }

    public string Export(bool changedOnly)
    {
        if (_exporter != null)
        {
            return _exporter.Export(changedOnly, _dataFormat);
        }
        else
        {
            return ExportPlain(changedOnly);
        }
    }

    public string Export()
    {
        // Because -1 is an int literal, this resolves to the int startRow overload, not the bool
        // changedOnly one.
        return Export(-1);
    }

    public string Export(int startRow)
    {
        return Export(startRow, -1);
    }

    public string Export(int startRow, int endRow)
    {
        return Export(startRow, endRow, -1);
    }

    public string Export(int startRow, int endRow, int startColumn)
    {
        return Export(startRow, endRow, startColumn, -1);
    }

    public string Export(int startRow, int endRow, int startColumn, int endColumn)
    {
        // A bound of -1 disables that side of the range in the row reader. For example, StartRow 2
        // with EndRow 4 exports rows 2, 3 and 4.
        DataFormatSetting setting = new DataFormatSetting
        {
            StartRow = startRow,
            EndRow = endRow,
            StartProperty = startColumn,
            EndProperty = endColumn
        };
        if (_exporter != null)
        {
            // Range exports always pass changedOnly false, so every row in the range is written
            // whatever its state.
            return _exporter.Export(false, _dataFormat, setting);
        }
        else
        {
            return _plainExporter.Export(false, _dataFormat, setting);
        }
    }

    public string ExportPlain(bool changedOnly)
    {
        // With no setting passed, the row reader falls back to a default setting.
        return _plainExporter.Export(changedOnly, _dataFormat);
    }

    public string ExportPlain()
    {
        return ExportPlain(-1);
    }

    public string ExportPlain(int startRow)
    {
        return ExportPlain(startRow, -1);
    }

    public string ExportPlain(int startRow, int endRow)
    {
        return ExportPlain(startRow, endRow, -1);
    }

    public string ExportPlain(int startRow, int endRow, int startColumn)
    {
        return ExportPlain(startRow, endRow, startColumn, -1);
    }

    public string ExportPlain(int startRow, int endRow, int startColumn, int endColumn)
    {
        DataFormatSetting setting = new DataFormatSetting
        {
            StartRow = startRow,
            EndRow = endRow,
            StartProperty = startColumn,
            EndProperty = endColumn
        };
        return _plainExporter.Export(false, _dataFormat, setting);
    }
}
