using System.Data;

namespace RalmeLia.Data;

/// <summary>
/// Extension methods for importing/exporting data to and from <see cref="DataTable"/>.
/// </summary>
public static partial class DataTableExtensions
{
    /// <summary>
    /// Import a text of XML into <see cref="DataTable"/>.
    /// </summary>
    /// <param name="dataTable">The <see cref="DataTable"/> itself.</param>
    /// <param name="xml">Formated text of XML.</param>
    /// <returns>The amount of imported rows.</returns>
    public static int ImportXml(this DataTable dataTable, string xml)
    {
        // -1 means no row limit.
        return dataTable.ImportXml(xml, -1);
    }

    /// <summary>
    /// Import a text of XML into <see cref="DataTable"/> and with the row scope specified.
    /// </summary>
    /// <param name="dataTable">The <see cref="DataTable"/> itself.</param>
    /// <param name="xml">Formated text of XML.</param>
    /// <param name="startRow">The start row to import, -1 means ignored.</param>
    /// <returns>The amount of imported rows.</returns>
    public static int ImportXml(this DataTable dataTable, string xml, int startRow)
    {
        // -1 end row reads through the last row.
        return dataTable.ImportXml(xml, startRow, -1);
    }

    /// <summary>
    /// Import a text of XML into <see cref="DataTable"/> and with the row scope specified.
    /// </summary>
    /// <param name="dataTable">The <see cref="DataTable"/> itself.</param>
    /// <param name="xml">Formated text of XML.</param>
    /// <param name="startRow">The start row to import, -1 means ignored.</param>
    /// <param name="endRow">The end row to import, -1 means ignored.</param>
    /// <returns>The amount of imported rows.</returns>
    public static int ImportXml(this DataTable dataTable, string xml, int startRow, int endRow)
    {
        // The -1 literal binds to the short startProperty overload.
        return dataTable.ImportXml(xml, startRow, endRow, -1);
    }

    /// <summary>
    /// Import a text of XML into <see cref="DataTable"/> and with the row scope and column scope specified.
    /// </summary>
    /// <param name="dataTable">The <see cref="DataTable"/> itself.</param>
    /// <param name="xml">Formated text of XML.</param>
    /// <param name="startRow">The start row to import, -1 means ignored.</param>
    /// <param name="endRow">The end row to import, -1 means ignored.</param>
    /// <param name="startProperty">The start column to import, -1 means ignored.</param>
    /// <returns>The amount of imported rows.</returns>
    public static int ImportXml(this DataTable dataTable, string xml, int startRow, int endRow, short startProperty)
    {
        // -1 here means no upper column bound.
        return dataTable.ImportXml(xml, startRow, endRow, startProperty, -1);
    }

    /// <summary>
    /// Import a text of XML into <see cref="DataTable"/> and with the row scope and column scope specified.
    /// </summary>
    /// <param name="dataTable">The <see cref="DataTable"/> itself.</param>
    /// <param name="xml">Formated text of XML.</param>
    /// <param name="startRow">The start row to import, -1 means ignored.</param>
    /// <param name="endRow">The end row to import, -1 means ignored.</param>
    /// <param name="startProperty">The start column to import, -1 means ignored.</param>
    /// <param name="endProperty">The end column to import, -1 means ignored.</param>
    /// <returns>The amount of imported rows.</returns>
    public static int ImportXml(this DataTable dataTable, string xml, int startRow, int endRow, short startProperty, short endProperty)
    {
        // A new importer per call; rows append to the given table.
        DataTableXmlImporter importer = new DataTableXmlImporter(dataTable);
        // Short column bounds widen to int, so columns are limited to the short range.
        return importer.Import(xml, startRow, endRow, startProperty, endProperty);
    }

    /// <summary>
    /// Import a text of XML into <see cref="DataTable"/> and mapping columns to properties (of model) according to column names.
    /// </summary>
    /// <param name="dataTable">The <see cref="DataTable"/> itself.</param>
    /// <param name="xml">Formated text of XML.</param>
    /// <returns>The amount of imported rows.</returns>
    public static int ImportXmlByKey(this DataTable dataTable, string xml)
    {
        // -1 means no starting row limit.
        return dataTable.ImportXmlByKey(xml, -1);
    }

    /// <summary>
    /// Import a text of XML into <see cref="DataTable"/> and with the row scope specified, also mapping columns to properties (of model) according to column names.
    /// </summary>
    /// <param name="dataTable">The <see cref="DataTable"/> itself.</param>
    /// <param name="xml">Formated text of XML.</param>
    /// <param name="startRow">The start row to import, -1 means ignored.</param>
    /// <returns>The amount of imported rows.</returns>
    public static int ImportXmlByKey(this DataTable dataTable, string xml, int startRow)
    {
        // -1 end row reads to the last row.
        return dataTable.ImportXmlByKey(xml, startRow, -1);
    }

    /// <summary>
    /// Import a text of XML into <see cref="DataTable"/> and with the row scope specified, also mapping columns to properties (of model) according to column names.
    /// </summary>
    /// <param name="dataTable">The <see cref="DataTable"/> itself.</param>
    /// <param name="xml">Formated text of XML.</param>
    /// <param name="startRow">The start row to import, -1 means ignored.</param>
    /// <param name="endRow">The end row to import, -1 means ignored.</param>
    /// <returns>The amount of imported rows.</returns>
    public static int ImportXmlByKey(this DataTable dataTable, string xml, int startRow, int endRow)
    {
        // Row limits apply together with name-based column matching.
        DataTableXmlImporter importer = new DataTableXmlImporter(dataTable);
        return importer.ImportByKey(xml, startRow, endRow);
    }

    /// <summary>
    /// Export an text of XML from <see cref="DataTable"/>.
    /// </summary>
    /// <param name="dataTable">The <see cref="DataTable"/> itself.</param>
    /// <param name="changedOnly">only export the changed data.</param>
    /// <returns>The exported text of XML.</returns>
    public static string ExportXml(this DataTable dataTable, bool changedOnly)
    {
        // Uses the plain exporter path directly.
        DataTableXmlExporter exporter = new DataTableXmlExporter(dataTable);
        // changedOnly keeps only added, modified and deleted rows.
        return exporter.ExportPlain(changedOnly);
    }

    /// <summary>
    /// Export an text of XML from <see cref="DataTable"/>.
    /// </summary>
    /// <param name="dataTable">The <see cref="DataTable"/> itself.</param>
    /// <returns>The exported text of XML.</returns>
    public static string ExportXml(this DataTable dataTable)
    {
        // -1 binds to the int startRow overload, meaning export from the first row.
        return dataTable.ExportXml(-1);
    }

    /// <summary>
    /// Export an text of XML from <see cref="DataTable"/> and with the row scope specified.
    /// </summary>
    /// <param name="dataTable">The <see cref="DataTable"/> itself.</param>
    /// <param name="startRow">The start row to export, -1 means ignored.</param>
    /// <returns>The exported text of XML.</returns>
    public static string ExportXml(this DataTable dataTable, int startRow)
    {
        // -1 end row exports to the last row.
        return dataTable.ExportXml(startRow, -1);
    }

    /// <summary>
    /// Export an text of XML from <see cref="DataTable"/> and with the row scope specified.
    /// </summary>
    /// <param name="dataTable">The <see cref="DataTable"/> itself.</param>
    /// <param name="startRow">The start row to export, -1 means ignored.</param>
    /// <param name="endRow">The end row to export, -1 means ignored.</param>
    /// <returns>The exported text of XML.</returns>
    public static string ExportXml(this DataTable dataTable, int startRow, int endRow)
    {
        // The -1 literal selects the short startColumn overload.
        return dataTable.ExportXml(startRow, endRow, -1);
    }

    /// <summary>
    /// Export an text of XML from <see cref="DataTable"/> with the row scope and column scope specified.
    /// </summary>
    /// <param name="dataTable">The <see cref="DataTable"/> itself.</param>
    /// <param name="startRow">The start row to export, -1 means ignored.</param>
    /// <param name="endRow">The end row to export, -1 means ignored.</param>
    /// <param name="startColumn">The start column to export, -1 means ignored.</param>
    /// <returns>The exported text of XML.</returns>
    public static string ExportXml(this DataTable dataTable, int startRow, int endRow, short startColumn)
    {
        // -1 end column means through the last column.
        return dataTable.ExportXml(startRow, endRow, startColumn, -1);
    }

    /// <summary>
    /// Export an text of XML from <see cref="DataTable"/> with the row scope and column scope specified.
    /// </summary>
    /// <param name="dataTable">The <see cref="DataTable"/> itself.</param>
    /// <param name="startRow">The start row to export, -1 means ignored.</param>
    /// <param name="endRow">The end row to export, -1 means ignored.</param>
    /// <param name="startColumn">The start column to export, -1 means ignored.</param>
    /// <param name="endColumn">The end column to export, -1 means ignored.</param>
    /// <returns>The exported text of XML.</returns>
    public static string ExportXml(this DataTable dataTable, int startRow, int endRow, short startColumn, short endColumn)
    {
        // A new exporter per call holding only the table reference.
        DataTableXmlExporter exporter = new DataTableXmlExporter(dataTable);
        // Bounds are zero-based and inclusive; a start after its end throws ArgumentException.
        return exporter.ExportPlain(startRow, endRow, startColumn, endColumn);
    }
}
