/*
 * XML facade over DataTableExporter. The Export methods use an injected exporter when one was
 * given and otherwise fall back to the plain exporter, while ExportPlain always uses the plain
 * one. Shorter overloads add -1 for each missing bound until the four-bound form builds a
 * DataFormatSetting.
 */
using System.Data;

namespace RalmeLia.Data;

internal class DataTableXmlExporter : IDataExporter
{
    private readonly IDataTableExporter _plainExporter;

    /// <summary>
    /// This is null unless the two-argument constructor supplied it, and every Export method checks
    /// for that.
    /// </summary>
    private readonly IDataTableExporter _exporter;

    private readonly DataFormat _dataFormat = DataFormat.Xml;

    public DataTableXmlExporter(DataTable dataTable)
    {
        _plainExporter = new DataTableExporter(dataTable);
    }

    /// <summary>
    /// Running this(dataTable) first ensures _plainExporter is set alongside the injected exporter.
    /// </summary>
    public DataTableXmlExporter(IDataTableExporter exporter, DataTable dataTable) : this(dataTable)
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
            return this.ExportPlain(changedOnly);
        }
    }

    public string Export()
    {
        // The int literal -1 selects the startRow overload rather than Export(bool).
        return this.Export(-1);
    }

    public string Export(int startRow)
    {
        return this.Export(startRow, -1);
    }

    public string Export(int startRow, int endRow)
    {
        return this.Export(startRow, endRow, -1);
    }

    public string Export(int startRow, int endRow, int startColumn)
    {
        return this.Export(startRow, endRow, startColumn, -1);
    }

    public string Export(int startRow, int endRow, int startColumn, int endColumn)
    {
        // For example, StartRow 0, EndRow -1 and StartProperty 1 exports every row but skips the
        // first column.
        DataFormatSetting setting = new DataFormatSetting() { 
            StartRow = startRow, EndRow = endRow, StartProperty = startColumn, EndProperty = endColumn };
        // The injected exporter receives changedOnly false, so ranged exports include unchanged
        // rows.
        if (_exporter != null)
            return _exporter.Export(false, _dataFormat, setting);
        else
            return _plainExporter.Export(false, _dataFormat, setting);
    }

    public string ExportPlain(bool changedOnly)
    {
        // No setting is passed here, so all rows and columns are eligible and only changedOnly
        // filters.
        return _plainExporter.Export(changedOnly, _dataFormat);
    }

    public string ExportPlain()
    {
        return this.ExportPlain(-1);
    }

    public string ExportPlain(int startRow)
    {
        return this.ExportPlain(startRow, -1);
    }

    public string ExportPlain(int startRow, int endRow)
    {
        return this.ExportPlain(startRow, endRow, -1);
    }

    public string ExportPlain(int startRow, int endRow, int startColumn)
    {
        return this.ExportPlain(startRow, endRow, startColumn, -1);
    }

    public string ExportPlain(int startRow, int endRow, int startColumn, int endColumn)
    {
        DataFormatSetting setting = new DataFormatSetting()
        {
            StartRow = startRow,
            EndRow = endRow,
            StartProperty = startColumn,
            EndProperty = endColumn
        };
        return _plainExporter.Export(false, _dataFormat, setting);
    }
}
