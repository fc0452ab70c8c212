using System.Data;

namespace RalmeLia.Data;

/// <summary>
/// Extension methods for importing/exporting data to and from <see cref="DataTable"/>.
/// </summary>
public static partial class DataTableExtensions
{
    /// <summary>
    /// Import a text of JSON into <see cref="DataTable"/>.
    /// </summary>
    /// <param name="dataTable">The <see cref="DataTable"/> itself.</param>
    /// <param name="json">Formated text of JSON.</param>
    /// <returns>The amount of imported rows.</returns>
    public static int ImportJson(this DataTable dataTable, string json)
    {
        // -1 means no row limit.
        return dataTable.ImportJson(json, -1);
    }

    /// <summary>
    /// Import a text of JSON into <see cref="DataTable"/> and with the row scope specified.
    /// </summary>
    /// <param name="dataTable">The <see cref="DataTable"/> itself.</param>
    /// <param name="json">Formated text of JSON.</param>
    /// <param name="startRow">The start row to import, -1 means ignored.</param>
    /// <returns>The amount of imported rows.</returns>
    public static int ImportJson(this DataTable dataTable, string json, int startRow)
    {
        // Passing -1 as the end row imports from startRow to the last row.
        return dataTable.ImportJson(json, startRow, -1);
    }

    /// <summary>
    /// Import a text of JSON into <see cref="DataTable"/> and with the row scope specified.
    /// </summary>
    /// <param name="dataTable">The <see cref="DataTable"/> itself.</param>
    /// <param name="json">Formated text of JSON.</param>
    /// <param name="startRow">The start row to import, -1 means ignored.</param>
    /// <param name="endRow">The end row to import, -1 means ignored.</param>
    /// <returns>The amount of imported rows.</returns>
    public static int ImportJson(this DataTable dataTable, string json, int startRow, int endRow)
    {
        // The -1 literal binds to the short startProperty overload, not an int one.
        return dataTable.ImportJson(json, startRow, endRow, -1);
    }

    /// <summary>
    /// Import a text of JSON into <see cref="DataTable"/> and with the row scope and column scope specified.
    /// </summary>
    /// <param name="dataTable">The <see cref="DataTable"/> itself.</param>
    /// <param name="json">Formated text of JSON.</param>
    /// <param name="startRow">The start row to import, -1 means ignored.</param>
    /// <param name="endRow">The end row to import, -1 means ignored.</param>
    /// <param name="startProperty">The start column to import, -1 means ignored.</param>
    /// <returns>The amount of imported rows.</returns>
    public static int ImportJson(this DataTable dataTable, string json, int startRow, int endRow, short startProperty)
    {
        // -1 here is the end column and means no upper column bound.
        return dataTable.ImportJson(json, startRow, endRow, startProperty, -1);
    }

    /// <summary>
    /// Import a text of JSON into <see cref="DataTable"/> and with the row scope and column scope specified.
    /// </summary>
    /// <param name="dataTable">The <see cref="DataTable"/> itself.</param>
    /// <param name="json">Formated text of JSON.</param>
    /// <param name="startRow">The start row to import, -1 means ignored.</param>
    /// <param name="endRow">The end row to import, -1 means ignored.</param>
    /// <param name="startProperty">The start column to import, -1 means ignored.</param>
    /// <param name="endProperty">The end column to import, -1 means ignored.</param>
    /// <returns>The amount of imported rows.</returns>
    public static int ImportJson(this DataTable dataTable, string json, int startRow, int endRow, short startProperty, short endProperty)
    {
        // Each call builds a new importer; no state is kept between imports.
        DataTableJsonImporter importer = new DataTableJsonImporter(dataTable);
        // The short column bounds widen to int here, so columns are limited to the short range.
        return importer.Import(json, startRow, endRow, startProperty, endProperty);
    }

    /// <summary>
    /// Import a text of JSON into <see cref="DataTable"/> and mapping columns to properties (of model) according to column names.
    /// </summary>
    /// <param name="dataTable">The <see cref="DataTable"/> itself.</param>
    /// <param name="json">Formated text of JSON.</param>
    /// <returns>The amount of imported rows.</returns>
    public static int ImportJsonByKey(this DataTable dataTable, string json)
    {
        // -1 means no starting row limit.
        return dataTable.ImportJsonByKey(json, -1);
    }

    /// <summary>
    /// Import a text of JSON into <see cref="DataTable"/> and with the row scope specified, also mapping columns to properties (of model) according to column names.
    /// </summary>
    /// <param name="dataTable">The <see cref="DataTable"/> itself.</param>
    /// <param name="json">Formated text of JSON.</param>
    /// <param name="startRow">The start row to import, -1 means ignored.</param>
    /// <returns>The amount of imported rows.</returns>
    public static int ImportJsonByKey(this DataTable dataTable, string json, int startRow)
    {
        // -1 for the end row reads through the last row.
        return dataTable.ImportJsonByKey(json, startRow, -1);
    }

    /// <summary>
    /// Import a text of JSON into <see cref="DataTable"/> and with the row scope specified, also mapping columns to properties (of model) according to column names.
    /// </summary>
    /// <param name="dataTable">The <see cref="DataTable"/> itself.</param>
    /// <param name="json">Formated text of JSON.</param>
    /// <param name="startRow">The start row to import, -1 means ignored.</param>
    /// <param name="endRow">The end row to import, -1 means ignored.</param>
    /// <returns>The amount of imported rows.</returns>
    public static int ImportJsonByKey(this DataTable dataTable, string json, int startRow, int endRow)
    {
        // Row limits still apply together with name-based column matching.
        DataTableJsonImporter importer = new DataTableJsonImporter(dataTable);
        return importer.ImportByKey(json, startRow, endRow);
    }

    /// <summary>
    /// Export an text of JSON from <see cref="DataTable"/>.
    /// </summary>
    /// <param name="dataTable">The <see cref="DataTable"/> itself.</param>
    /// <param name="changedOnly">only export the changed data.</param>
    /// <returns>The exported text of JSON.</returns>
    public static string ExportJson(this DataTable dataTable, bool changedOnly)
    {
        // Uses the plain exporter, so any injected exporter is never involved from extensions.
        DataTableJsonExporter exporter = new DataTableJsonExporter(dataTable);
        // changedOnly keeps only added, modified and deleted rows.
        return exporter.ExportPlain(changedOnly);
    }

    /// <summary>
    /// Export an text of JSON from <see cref="DataTable"/>.
    /// </summary>
    /// <param name="dataTable">The <see cref="DataTable"/> itself.</param>
    /// <returns>The exported text of JSON.</returns>
    public static string ExportJson(this DataTable dataTable)
    {
        // -1 binds to the int startRow overload, meaning export from the first row.
        return dataTable.ExportJson(-1);
    }

    /// <summary>
    /// Export an text of JSON from <see cref="DataTable"/> and with the row scope specified.
    /// </summary>
    /// <param name="dataTable">The <see cref="DataTable"/> itself.</param>
    /// <param name="startRow">The start row to export, -1 means ignored.</param>
    /// <returns>The exported text of JSON.</returns>
    public static string ExportJson(this DataTable dataTable, int startRow)
    {
        // -1 for the end row exports to the last row.
        return dataTable.ExportJson(startRow, -1);
    }

    /// <summary>
    /// Export an text of JSON from <see cref="DataTable"/> and with the row scope specified.
    /// </summary>
    /// <param name="dataTable">The <see cref="DataTable"/> itself.</param>
    /// <param name="startRow">The start row to export, -1 means ignored.</param>
    /// <param name="endRow">The end row to export, -1 means ignored.</param>
    /// <returns>The exported text of JSON.</returns>
    public static string ExportJson(this DataTable dataTable, int startRow, int endRow)
    {
        // The -1 literal selects the short startColumn overload.
        return dataTable.ExportJson(startRow, endRow, -1);
    }

    /// <summary>
    /// Export an text of JSON from <see cref="DataTable"/> with the row scope and column scope specified.
    /// </summary>
    /// <param name="dataTable">The <see cref="DataTable"/> itself.</param>
    /// <param name="startRow">The start row to export, -1 means ignored.</param>
    /// <param name="endRow">The end row to export, -1 means ignored.</param>
    /// <param name="startColumn">The start column to export, -1 means ignored.</param>
    /// <returns>The exported text of JSON.</returns>
    public static string ExportJson(this DataTable dataTable, int startRow, int endRow, short startColumn)
    {
        // -1 end column means through the last column.
        return dataTable.ExportJson(startRow, endRow, startColumn, -1);
    }

    /// <summary>
    /// Export an text of JSON from <see cref="DataTable"/> with the row scope and column scope specified.
    /// </summary>
    /// <param name="dataTable">The <see cref="DataTable"/> itself.</param>
    /// <param name="startRow">The start row to export, -1 means ignored.</param>
    /// <param name="endRow">The end row to export, -1 means ignored.</param>
    /// <param name="startColumn">The start column to export, -1 means ignored.</param>
    /// <param name="endColumn">The end column to export, -1 means ignored.</param>
    /// <returns>The exported text of JSON.</returns>
    public static string ExportJson(this DataTable dataTable, int startRow, int endRow, short startColumn, short endColumn)
    {
        // A new exporter is created per call and holds only the table reference.
        DataTableJsonExporter exporter = new DataTableJsonExporter(dataTable);
        // Bounds are zero-based and inclusive; a start after its end throws ArgumentException.
        return exporter.ExportPlain(startRow, endRow, startColumn, endColumn);
    }
}
