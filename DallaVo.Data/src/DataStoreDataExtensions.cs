using RalmeLia.Data;

namespace DallaVo.Data;

/// <summary>
///     A class containing extension methods for <see cref="IDataStore" />.
/// </summary>
public static class DataStoreDataExtensions
{
    #region Json

    /// <summary>
    ///     Imports json data to the <see cref="DataStore" />.
    /// </summary>
    /// <param name="dataStore">The data store.</param>
    /// <param name="text">The json string data to import.</param>
    /// <returns>The number of rows imported.</returns>
    public static int ImportJson(this IDataStoreBase dataStore, string text)
    {
        // Only the text is passed, so the JSON importer's own defaults choose the target buffer
        // and the row and column range.
        return dataStore.GetDataImporter(DataFormat.Json).Import(text);
    }

    /// <summary>
    ///     Imports json data to the specified <see cref="DwBuffer" /> in the <see cref="DataStore" />.
    /// </summary>
    /// <param name="dataStore">The data store.</param>
    /// <param name="text">The json string data to import.</param>
    /// <param name="dwbuffer">The data buffer to store the data in.</param>
    /// <returns>The number of rows imported.</returns>
    public static int ImportJson(this IDataStoreBase dataStore, string text, DwBuffer dwbuffer)
    {
        // Each shorter overload passes -1 for the next omitted bound and calls the one below it,
        // so every path ends in the seven-argument overload. The importer decides what -1 means.
        return ImportJson(dataStore, text, dwbuffer, -1);
    }

    /// <summary>
    ///     Imports json data, starting with the specified row number, from the specified <see cref="DwBuffer" /> in the
    ///     <see cref="DataStore" />.
    /// </summary>
    /// <param name="dataStore">The data store.</param>
    /// <param name="text">The json string data to import.</param>
    /// <param name="dwbuffer">The data buffer to store the data in.</param>
    /// <param name="startRow">The starting row number to begin import.</param>
    /// <returns>The number of rows imported.</returns>
    public static int ImportJson(this IDataStoreBase dataStore, string text, DwBuffer dwbuffer, int startRow)
    {
        // Passes -1 as the end row and keeps the chain toward the full overload.
        return ImportJson(dataStore, text, dwbuffer, startRow, -1);
    }

    /// <summary>
    ///     Imports json data, starting with the specified row number and ending with the specified rows, from the specified
    ///     <see cref="DwBuffer" /> in the <see cref="DataStore" />.
    /// </summary>
    /// <param name="dataStore">The data store.</param>
    /// <param name="text">The json string data to import.</param>
    /// <param name="dwbuffer">The data buffer to store the data in.</param>
    /// <param name="startRow">The starting row number for import.</param>
    /// <param name="endRow">The ending row number for import.</param>
    /// <returns>The number of rows imported.</returns>
    public static int ImportJson(this IDataStoreBase dataStore, string text, DwBuffer dwbuffer, int startRow,
        int endRow)
    {
        // Passes -1 as the start column; the column bounds count database columns, not store
        // columns.
        return ImportJson(dataStore, text, dwbuffer, startRow, endRow, -1);
    }

    /// <summary>
    ///     Imports json data, starting with the specified row number, ending with the specified row number and starting with
    ///     the specified database column number, from the specified <see cref="DwBuffer" /> in the
    ///     <see cref="DataStore" />.
    /// </summary>
    /// <param name="dataStore">The data store.</param>
    /// <param name="text">The json string data to import.</param>
    /// <param name="dwbuffer">The data buffer to store the data in.</param>
    /// <param name="startRow">The starting row number for import.</param>
    /// <param name="endRow">The ending row number for import.</param>
    /// <param name="startColumn">The starting database column number for import.</param>
    /// <returns>The number of rows imported.</returns>
    public static int ImportJson(this IDataStoreBase dataStore, string text, DwBuffer dwbuffer, int startRow,
        int endRow, int startColumn)
    {
        // Passes -1 as the end column before the store start column is added.
        return ImportJson(dataStore, text, dwbuffer, startRow, endRow, startColumn, -1);
    }

    /// <summary>
    ///     Imports json data, starting with the specified row number, ending with the specified row number and starting and
    ///     ending with the specified database column numbers, from the specified <see cref="DwBuffer" /> in the
    ///     <see cref="DataStore" />.
    /// </summary>
    /// <param name="dataStore">The data store.</param>
    /// <param name="text">The json string data to import.</param>
    /// <param name="dwbuffer">The data buffer to store the data in.</param>
    /// <param name="startRow">The starting row number for import.</param>
    /// <param name="endRow">The ending row number for import.</param>
    /// <param name="startColumn">The starting database column number for import.</param>
    /// <param name="endColumn">The ending database column number for import.</param>
    /// <returns>The number of rows imported.</returns>
    public static int ImportJson(this IDataStoreBase dataStore, string text, DwBuffer dwbuffer, int startRow,
        int endRow, int startColumn, int endColumn)
    {
        // Passes -1 as the store start column, the last bound the chain fills in.
        return ImportJson(dataStore, text, dwbuffer, startRow, endRow, startColumn, endColumn, -1);
    }

    /// <summary>
    ///     Imports json data, starting with the specified row number, ending with the specified row number and starting and
    ///     ending with the specified database column numbers, from and to the specified <see cref="DwBuffer" /> in the
    ///     <see cref="DataStore" />.
    ///     Starts import into the <see cref="DataStore" /> with the specified <paramref name="dwStartColumn" />.
    /// </summary>
    /// <param name="dataStore">The data store.</param>
    /// <param name="text">The json string data to import.</param>
    /// <param name="dwbuffer">The data buffer to store the data in.</param>
    /// <param name="startRow">The starting row number for import.</param>
    /// <param name="endRow">The ending row number for import.</param>
    /// <param name="startColumn">The starting database column number for import.</param>
    /// <param name="endColumn">The ending database column number for import.</param>
    /// <param name="dwStartColumn">The starting <see cref="DataStore" /> column number for import.</param>
    /// <returns>The number of rows imported.</returns>
    public static int ImportJson(this IDataStoreBase dataStore, string text, DwBuffer dwbuffer, int startRow,
        int endRow, int startColumn, int endColumn, int dwStartColumn)
    {
        // Every ranged JSON import ends here. Bounds arrive unchecked and are passed on as given,
        // so range checks and the meaning of -1 belong to the importer.
        return dataStore.GetDataImporter(DataFormat.Json)
            .Import(text, dwbuffer, startRow, endRow, startColumn, endColumn, dwStartColumn);
    }

    /// <summary>
    ///     Imports json data to the <see cref="DataStore" /> by key.
    /// </summary>
    /// <param name="dataStore">The data store.</param>
    /// <param name="text">The json string data to import.</param>
    /// <returns>The number of rows imported.</returns>
    public static int ImportJsonByKey(this IDataStoreBase dataStore, string text)
    {
        // Unlike the plain import, this calls ImportByKey, so how incoming rows match existing
        // ones is up to the importer's key handling.
        return dataStore.GetDataImporter(DataFormat.Json).ImportByKey(text);
    }

    /// <summary>
    ///     Imports json data to the specified <see cref="DwBuffer" /> in the <see cref="DataStore" /> by key.
    /// </summary>
    /// <param name="dataStore">The data store.</param>
    /// <param name="text">The json string data to import.</param>
    /// <param name="dwbuffer">The data buffer to store the data in.</param>
    /// <returns>The number of rows imported.</returns>
    public static int ImportJsonByKey(this IDataStoreBase dataStore, string text, DwBuffer dwbuffer)
    {
        // The keyed chain has no column bounds and stops at the end row. -1 fills each omitted row
        // bound.
        return ImportJsonByKey(dataStore, text, dwbuffer, -1);
    }

    /// <summary>
    ///     Imports json data, starting with the specified row number, from the specified <see cref="DwBuffer" /> in the
    ///     <see cref="DataStore" /> by key.
    /// </summary>
    /// <param name="dataStore">The data store.</param>
    /// <param name="text">The json string data to import.</param>
    /// <param name="dwbuffer">The data buffer to store the data in.</param>
    /// <param name="startRow">The starting row number to begin import.</param>
    /// <returns>The number of rows imported.</returns>
    public static int ImportJsonByKey(this IDataStoreBase dataStore, string text, DwBuffer dwbuffer, int startRow)
    {
        // Passes -1 as the end row and calls the four-bound keyed overload.
        return ImportJsonByKey(dataStore, text, dwbuffer, startRow, -1);
    }

    /// <summary>
    ///     Imports json data, starting with the specified row number and ending with the specified rows, from the specified
    ///     <see cref="DwBuffer" /> in the <see cref="DataStore" /> by key.
    /// </summary>
    /// <param name="dataStore">The data store.</param>
    /// <param name="text">The json string data to import.</param>
    /// <param name="dwbuffer">The data buffer to store the data in.</param>
    /// <param name="startRow">The starting row number for import.</param>
    /// <param name="endRow">The ending row number for import.</param>
    /// <returns>The number of rows imported.</returns>
    public static int ImportJsonByKey(this IDataStoreBase dataStore, string text, DwBuffer dwbuffer, int startRow,
        int endRow)
    {
        // The keyed import takes only a buffer and a row range. No column range or store start
        // column exists on this path.
        return dataStore.GetDataImporter(DataFormat.Json).ImportByKey(text, dwbuffer, startRow, endRow);
    }

    /// <summary>
    ///     Exports the <see cref="DataStore" /> to json data.
    /// </summary>
    /// <param name="dataStore">The data store.</param>
    /// <returns>The json string export from the <see cref="IDataStore" />.</returns>
    public static string ExportJson(this IDataStoreBase dataStore)
    {
        // The default export uses MappingMethod.Key.
        return ExportJson(dataStore, MappingMethod.Key);
    }

    /// <summary>
    ///     Exports the <see cref="DataStore" /> to json data using the specified import mapping method.
    /// </summary>
    /// <param name="dataStore">The data store.</param>
    /// <param name="importMapping">The mapping method used to import the data.</param>
    /// <returns>The json string export from the <see cref="IDataStore" />.</returns>
    public static string ExportJson(this IDataStoreBase dataStore, MappingMethod importMapping)
    {
        // Given only a mapping method, this exports the primary buffer and passes -1 for all four
        // row and column bounds, so it goes through the ranged export rather than the changed-only
        // one.
        return ExportJson(dataStore, DwBuffer.Primary, -1, -1, -1, -1, importMapping);
    }

    /// <summary>
    ///     Exports the <see cref="DataStore" /> to json data using the specified import mapping method.
    /// </summary>
    /// <param name="dataStore">The data store.</param>
    /// <param name="changedOnly">The value indicating wether export contains changed items only or not.</param>
    /// <param name="importMapping">The mapping method used to import the data.</param>
    /// <returns>The json string export from the <see cref="IDataStore" />.</returns>
    public static string ExportJson(this IDataStoreBase dataStore, bool changedOnly, MappingMethod importMapping)
    {
        // Has no buffer or range argument. Which buffers are used, and what "changed" means, is
        // left to the exporter.
        return dataStore.GetDataExporter(DataFormat.Json).Export(changedOnly, importMapping);
    }

    /// <summary>
    ///     Exports the specified <see cref="DwBuffer" /> from the <see cref="DataStore" /> to json data using the specified
    ///     import mapping method.
    /// </summary>
    /// <param name="dataStore">The data store.</param>
    /// <param name="dwbuffer">The data buffer to export the data from.</param>
    /// <param name="changedOnly">The value indicating wether export contains changed items only or not.</param>
    /// <param name="importMapping">The mapping method used to import the data.</param>
    /// <returns>The json string export from the <see cref="IDataStore" />.</returns>
    public static string ExportJson(this IDataStoreBase dataStore, DwBuffer dwbuffer, bool changedOnly,
        MappingMethod importMapping)
    {
        // Pairs a buffer with the changed-only flag. It cannot be combined with a row or column
        // range.
        return dataStore.GetDataExporter(DataFormat.Json).Export(dwbuffer, changedOnly, importMapping);
    }

    /// <summary>
    ///     Exports the <see cref="DwBuffer" />(s) specified to json data using the specified import mapping method.
    /// </summary>
    /// <param name="dataStore">The data store.</param>
    /// <param name="primaryData">The value indicating whether export contains <see cref="DwBuffer.Primary" /> items or not.</param>
    /// <param name="filterData">The value indicating whether export contains <see cref="DwBuffer.Filter" /> items or not.</param>
    /// <param name="deleteData">The value indicating whether export contains <see cref="DwBuffer.Delete" /> items or not.</param>
    /// <param name="dwcdata">The value indicating whether export contains <see cref="DwBuffer.Dwc" /> items or not.</param>
    /// <param name="importMapping">The mapping method used to import the data.</param>
    /// <returns>The json string export from the <see cref="IDataStore" />.</returns>
    public static string ExportJson(this IDataStoreBase dataStore, bool primaryData, bool filterData,
        bool deleteData, bool dwcdata, MappingMethod importMapping)
    {
        // Each flag picks one buffer independently. Whether all-false yields empty output or an
        // error is left to the exporter.
        return dataStore.GetDataExporter(DataFormat.Json)
            .Export(primaryData, filterData, deleteData, dwcdata, importMapping);
    }

    /// <summary>
    ///     Exports the specified <see cref="DwBuffer" /> from the <see cref="DataStore" /> to json data using the specified
    ///     import mapping method.
    /// </summary>
    /// <param name="dataStore">The data store.</param>
    /// <param name="dwbuffer">The data buffer to export the data from.</param>
    /// <param name="importMapping">The mapping method used to import the data.</param>
    /// <returns>The json string export from the <see cref="IDataStore" />.</returns>
    public static string ExportJson(this IDataStoreBase dataStore, DwBuffer dwbuffer, MappingMethod importMapping)
    {
        // Passes -1 as the start row and continues down the ranged chain.
        return ExportJson(dataStore, dwbuffer, -1, importMapping);
    }

    /// <summary>
    ///     Exports the specified <paramref name="startRow" /> from the specified <see cref="DwBuffer" /> in the
    ///     <see cref="DataStore" /> to json data using the specified import mapping method.
    /// </summary>
    /// <param name="dataStore">The data store.</param>
    /// <param name="dwbuffer">The data buffer to export the data from.</param>
    /// <param name="startRow">The row number to start the export.</param>
    /// <param name="importMapping">The mapping method used to import the data.</param>
    /// <returns>The json string export from the <see cref="IDataStore" />.</returns>
    public static string ExportJson(this IDataStoreBase dataStore, DwBuffer dwbuffer, int startRow,
        MappingMethod importMapping)
    {
        // Passes -1 as the end row.
        return ExportJson(dataStore, dwbuffer, startRow, -1, importMapping);
    }

    /// <summary>
    ///     Exports the specified rows from the specified <see cref="DwBuffer" /> in the <see cref="DataStore" /> to json
    ///     data using the specified mapping method.
    /// </summary>
    /// <param name="dataStore">The data store.</param>
    /// <param name="dwbuffer">The data buffer to export the data from.</param>
    /// <param name="startRow">The row number to start the export.</param>
    /// <param name="endRow">The row number to stop the export.</param>
    /// <param name="importMapping">The mapping method used to import the data.</param>
    /// <returns>The json string export from the <see cref="IDataStore" />.</returns>
    public static string ExportJson(this IDataStoreBase dataStore, DwBuffer dwbuffer, int startRow, int endRow,
        MappingMethod importMapping)
    {
        // Passes -1 as the start column; columns here are database columns.
        return ExportJson(dataStore, dwbuffer, startRow, endRow, -1, importMapping);
    }

    /// <summary>
    ///     Exports the specified rows and starting database column number from the specified <see cref="DwBuffer" /> in the
    ///     <see cref="DataStore" /> to json data using the specified mapping method.
    /// </summary>
    /// <param name="dataStore">The data store.</param>
    /// <param name="dwbuffer">The data buffer to export the data from.</param>
    /// <param name="startRow">The row number to start the export.</param>
    /// <param name="endRow">The row number to stop the export.</param>
    /// <param name="startColumn">The database column to start the export.</param>
    /// <param name="importMapping">The mapping method used to import the data.</param>
    /// <returns>The json string export from the <see cref="IDataStore" />.</returns>
    public static string ExportJson(this IDataStoreBase dataStore, DwBuffer dwbuffer, int startRow, int endRow,
        int startColumn, MappingMethod importMapping)
    {
        // Passes -1 as the end column, completing the bounds for the full overload.
        return ExportJson(dataStore, dwbuffer, startRow, endRow, startColumn, -1, importMapping);
    }

    /// <summary>
    ///     Exports the specified rows and database columns from the specified <see cref="DwBuffer" /> in the
    ///     <see cref="DataStore" /> to json data using the specified mapping method.
    /// </summary>
    /// <param name="dataStore">The data store.</param>
    /// <param name="dwbuffer">The data buffer to export the data from.</param>
    /// <param name="startRow">The row number to start the export.</param>
    /// <param name="endRow">The row number to stop the export.</param>
    /// <param name="startColumn">The database column to start the export.</param>
    /// <param name="endColumn">The database column to stop the export.</param>
    /// <param name="importMapping">The mapping method used to import the data.</param>
    /// <returns>The json string export from the <see cref="IDataStore" />.</returns>
    public static string ExportJson(this IDataStoreBase dataStore, DwBuffer dwbuffer, int startRow, int endRow,
        int startColumn, int endColumn, MappingMethod importMapping)
    {
        // Every ranged JSON export ends here, with bounds passed through unchecked.
        return dataStore.GetDataExporter(DataFormat.Json)
            .Export(dwbuffer, startRow, endRow, startColumn, endColumn, importMapping);
    }

    /// <summary>
    ///     Exports the <see cref="DataStore" /> to json data in plain text format.
    /// </summary>
    /// <param name="dataStore">The data store.</param>
    /// <returns>The json string export from the <see cref="IDataStore" />.</returns>
    public static string ExportPlainJson(this IDataStoreBase dataStore)
    {
        // The default plain export covers the primary buffer with all bounds set to -1, the same
        // shape as the default mapped export but with no mapping method.
        return ExportPlainJson(dataStore, DwBuffer.Primary, -1, -1, -1, -1);
    }

    /// <summary>
    ///     Exports the <see cref="DataStore" /> to json data in plain text format.
    /// </summary>
    /// <param name="dataStore">The data store.</param>
    /// <param name="changedOnly">The value indicating wether export contains changed items only or not.</param>
    /// <returns>The json string export from the <see cref="IDataStore" />.</returns>
    public static string ExportPlainJson(this IDataStoreBase dataStore, bool changedOnly)
    {
        // The plain variant of the changed-only export. It takes no mapping method.
        return dataStore.GetDataExporter(DataFormat.Json).ExportPlain(changedOnly);
    }

    /// <summary>
    ///     Exports the <paramref name="dwbuffer" />(s) to json data in plain text format.
    /// </summary>
    /// <param name="dataStore">The data store.</param>
    /// <param name="dwbuffer">The data buffer to export the data from.</param>
    /// <param name="changedOnly">The value indicating wether export contains changed items only or not.</param>
    /// <returns>The json string export from the <see cref="IDataStore" />.</returns>
    public static string ExportPlainJson(this IDataStoreBase dataStore, DwBuffer dwbuffer, bool changedOnly)
    {
        // Plain export of one buffer, restricted by the changed-only flag.
        return dataStore.GetDataExporter(DataFormat.Json).ExportPlain(dwbuffer, changedOnly);
    }

    /// <summary>
    ///     Exports the <see cref="DwBuffer" />(s) specified to json data in plain text format.
    /// </summary>
    /// <param name="dataStore">The data store.</param>
    /// <param name="primaryData">The value indicating whether export contains <see cref="DwBuffer.Primary" /> items or not.</param>
    /// <param name="filterData">The value indicating whether export contains <see cref="DwBuffer.Filter" /> items or not.</param>
    /// <param name="deleteData">The value indicating whether export contains <see cref="DwBuffer.Delete" /> items or not.</param>
    /// <param name="dwcdata">The value indicating whether export contains <see cref="DwBuffer.Dwc" /> items or not.</param>
    /// <returns>The json string export from the <see cref="IDataStore" />.</returns>
    public static string ExportPlainJson(this IDataStoreBase dataStore, bool primaryData, bool filterData,
        bool deleteData, bool dwcdata)
    {
        // Plain export with one flag per buffer, matching the mapped overload minus the mapping
        // method.
        return dataStore.GetDataExporter(DataFormat.Json)
            .ExportPlain(primaryData, filterData, deleteData, dwcdata);
    }

    /// <summary>
    ///     Exports the specified <paramref name="dwbuffer" /> from the <see cref="DataStore" /> to json data in plain text
    ///     format.
    /// </summary>
    /// <param name="dataStore">The data store.</param>
    /// <param name="dwbuffer">The data buffer to export the data from.</param>
    /// <returns>The json string export from the <see cref="IDataStore" />.</returns>
    public static string ExportPlainJson(this IDataStoreBase dataStore, DwBuffer dwbuffer)
    {
        // Passes -1 as the start row and follows the same chain shape as the mapped exports.
        return ExportPlainJson(dataStore, dwbuffer, -1);
    }

    /// <summary>
    ///     Exports the specified <paramref name="startRow" /> from the specified <paramref name="dwbuffer" /> in the
    ///     <see cref="DataStore" /> to json data in plain text format.
    /// </summary>
    /// <param name="dataStore">The data store.</param>
    /// <param name="dwbuffer">The data buffer to export the data from.</param>
    /// <param name="startRow">The row number to start the export.</param>
    /// <returns>The json string export from the <see cref="IDataStore" />.</returns>
    public static string ExportPlainJson(this IDataStoreBase dataStore, DwBuffer dwbuffer, int startRow)
    {
        // Passes -1 as the end row.
        return ExportPlainJson(dataStore, dwbuffer, startRow, -1);
    }

    /// <summary>
    ///     Exports the specified rows from the specified <paramref name="dwbuffer" /> in the <see cref="DataStore" /> to json
    ///     data in plain text format.
    /// </summary>
    /// <param name="dataStore">The data store.</param>
    /// <param name="dwbuffer">The data buffer to export the data from.</param>
    /// <param name="startRow">The row number to start the export.</param>
    /// <param name="endRow">The row number to stop the export.</param>
    /// <returns>The json string export from the <see cref="IDataStore" />.</returns>
    public static string ExportPlainJson(this IDataStoreBase dataStore, DwBuffer dwbuffer, int startRow, int endRow)
    {
        // Passes -1 as the start column.
        return ExportPlainJson(dataStore, dwbuffer, startRow, endRow, -1);
    }

    /// <summary>
    ///     Exports the specified rows and starting database column number from the specified <paramref name="dwbuffer" /> in
    ///     the <see cref="DataStore" /> to json data in plain text format.
    /// </summary>
    /// <param name="dataStore">The data store.</param>
    /// <param name="dwbuffer">The data buffer to export the data from.</param>
    /// <param name="startRow">The row number to start the export.</param>
    /// <param name="endRow">The row number to stop the export.</param>
    /// <param name="startColumn">The database column to start the export.</param>
    /// <returns>The json string export from the <see cref="IDataStore" />.</returns>
    public static string ExportPlainJson(this IDataStoreBase dataStore, DwBuffer dwbuffer, int startRow, int endRow,
        int startColumn)
    {
        // Passes -1 as the end column.
        return ExportPlainJson(dataStore, dwbuffer, startRow, endRow, startColumn, -1);
    }

    /// <summary>
    ///     Exports the specified rows and database columns from the specified <paramref name="dwbuffer" /> in the
    ///     <see cref="DataStore" /> to json data in plain text format.
    /// </summary>
    /// <param name="dataStore">The data store.</param>
    /// <param name="dwbuffer">The data buffer to export the data from.</param>
    /// <param name="startRow">The row number to start the export.</param>
    /// <param name="endRow">The row number to stop the export.</param>
    /// <param name="startColumn">The database column to start the export.</param>
    /// <param name="endColumn">The database column to stop the export.</param>
    /// <returns>The json string export from the <see cref="IDataStore" />.</returns>
    public static string ExportPlainJson(this IDataStoreBase dataStore, DwBuffer dwbuffer, int startRow, int endRow,
        int startColumn, int endColumn)
    {
        // Every ranged plain JSON export ends here.
        return dataStore.GetDataExporter(DataFormat.Json)
            .ExportPlain(dwbuffer, startRow, endRow, startColumn, endColumn);
    }

    #endregion Json

    #region String

    /// <summary>
    ///     Imports text string data to the <see cref="DataStore" />.
    /// </summary>
    /// <param name="dataStore">The data store.</param>
    /// <param name="text">The text string data to import.</param>
    /// <returns>The number of rows imported.</returns>
    public static int ImportString(this IDataStoreBase dataStore, string text)
    {
        // Passes -1 as the start row. Tab-separated import has no buffer parameter anywhere in
        // this chain.
        return ImportString(dataStore, text, -1);
    }

    /// <summary>
    ///     Imports text string data to the <see cref="DataStore" />, starting with the row specified.
    /// </summary>
    /// <param name="dataStore">The data store.</param>
    /// <param name="text">The text string data to import.</param>
    /// <param name="startRow">The starting row number for import.</param>
    /// <returns>The number of rows imported.</returns>
    public static int ImportString(this IDataStoreBase dataStore, string text, int startRow)
    {
        // Passes -1 as the end row.
        return ImportString(dataStore, text, startRow, -1);
    }

    /// <summary>
    ///     Imports text string data to the <see cref="DataStore" />, starting with the row specified and ending with the
    ///     specified row number.
    /// </summary>
    /// <param name="dataStore">The data store.</param>
    /// <param name="text">The text string data to import.</param>
    /// <param name="startRow">The starting row number for import.</param>
    /// <param name="endRow">The ending row number for import.</param>
    /// <returns>The number of rows imported.</returns>
    public static int ImportString(this IDataStoreBase dataStore, string text, int startRow, int endRow)
    {
        // Skips the three-bound overload and passes -1 for both column bounds at once; the result
        // is the same as chaining through it.
        return ImportString(dataStore, text, startRow, endRow, -1, -1);
    }

    /// <summary>
    ///     Imports text string data to the <see cref="DataStore" />, starting with the row and database column numbers
    ///     specified and ending with the specified row number.
    /// </summary>
    /// <param name="dataStore">The data store.</param>
    /// <param name="text">The text string data to import.</param>
    /// <param name="startRow">The starting row number for import.</param>
    /// <param name="endRow">The ending row number for import.</param>
    /// <param name="startColumn">The starting database column number for import.</param>
    /// <returns>The number of rows imported.</returns>
    public static int ImportString(this IDataStoreBase dataStore, string text, int startRow, int endRow,
        int startColumn)
    {
        // Passes -1 as the end column.
        return ImportString(dataStore, text, startRow, endRow, startColumn, -1);
    }

    /// <summary>
    ///     Imports text string data to the <see cref="DataStore" />, starting and ending with the specified rows and
    ///     database column numbers.
    /// </summary>
    /// <param name="dataStore">The data store.</param>
    /// <param name="text">The text string data to import.</param>
    /// <param name="startRow">The starting row number for import.</param>
    /// <param name="endRow">The ending row number for import.</param>
    /// <param name="startColumn">The starting database column number for import.</param>
    /// <param name="endColumn">The ending database column number for import.</param>
    /// <returns>The number of rows imported.</returns>
    public static int ImportString(this IDataStoreBase dataStore, string text, int startRow, int endRow,
        int startColumn, int endColumn)
    {
        // Passes -1 as the store start column, reaching the full overload.
        return ImportString(dataStore, text, startRow, endRow, startColumn, endColumn, -1);
    }

    /// <summary>
    ///     Imports text string data to the <see cref="DataStore" />, starting and ending with the specified rows and
    ///     database column numbers and the specified <see cref="DataStore" /> column number.
    /// </summary>
    /// <param name="dataStore">The data store.</param>
    /// <param name="text">The text string data to import.</param>
    /// <param name="startRow">The starting row number for import.</param>
    /// <param name="endRow">The ending row number for import.</param>
    /// <param name="startColumn">The starting database column number for import.</param>
    /// <param name="endColumn">The ending database column number for import.</param>
    /// <param name="dwStartColumn">The starting <see cref="DataStore" /> column number for import.</param>
    /// <returns>The number of rows imported.</returns>
    public static int ImportString(this IDataStoreBase dataStore, string text, int startRow, int endRow,
        int startColumn, int endColumn, int dwStartColumn)
    {
        // The tabbed import always targets the primary buffer, so text cannot be loaded straight
        // into the filter or delete buffer this way.
        return dataStore.GetDataImporter(DataFormat.Text).Import(text, DwBuffer.Primary, startRow, endRow,
            startColumn, endColumn, dwStartColumn);
    }

    /// <summary>
    ///     Exports the <see cref="DataStore" /> to text string data.
    /// </summary>
    /// <param name="dataStore">The data store.</param>
    /// <param name="colheading">The value indicating wether or not to include column header information.</param>
    /// <returns>The text string data from the <see cref="IDataStore" />.</returns>
    public static string ExportString(this IDataStoreBase dataStore, bool colheading = true)
    {
        // Column headings are included by default. The -1 row bounds follow the same convention as
        // the other chains.
        return ExportString(dataStore, -1, -1, colheading);
    }

    /// <summary>
    ///     Exports the specified rows in the <see cref="DataStore" /> to text string data.
    /// </summary>
    /// <param name="dataStore">The data store.</param>
    /// <param name="startRow">The row number to start the export.</param>
    /// <param name="endRow">The row number to stop the export.</param>
    /// <param name="colheading">The value indicating wether or not to include column header information.</param>
    /// <returns>The text string data from the <see cref="IDataStore" />.</returns>
    public static string ExportString(this IDataStoreBase dataStore, int startRow, int endRow, bool colheading = true)
    {
        // Passes -1 for both column bounds and forwards the heading flag unchanged.
        return dataStore.ExportString(startRow, endRow, -1, -1, colheading);
    }

    /// <summary>
    ///     Exports the specified rows in the <see cref="DataStore" /> to text string data.
    /// </summary>
    /// <param name="dataStore">The data store.</param>
    /// <param name="startRow">The row number to start the export.</param>
    /// <param name="endRow">The row number to stop the export.</param>
    /// <param name="startColumn">The database column to start the export.</param>
    /// <param name="endColumn">The database column to stop the export.</param>
    /// <param name="colheading">The value indicating wether or not to include column header information.</param>
    /// <returns>The text string data from the <see cref="IDataStore" />.</returns>
    public static string ExportString(this IDataStoreBase dataStore, int startRow, int endRow, int startColumn,
        int endColumn, bool colheading = true)
    {
        // Unlike the JSON and XML ranged exports, this takes no buffer or mapping method, so the
        // buffer exported is chosen by the exporter.
        return dataStore.GetDataExporter(DataFormat.Text).Export(startRow, endRow, startColumn, endColumn, colheading);
    }

    #endregion

    #region Xml

    /// <summary>
    ///     Imports xml data to the <see cref="DataStore" />.
    /// </summary>
    /// <param name="dataStore">The data store.</param>
    /// <param name="text">The xml data to import.</param>
    /// <returns>The number of rows imported.</returns>
    public static int ImportXml(this IDataStoreBase dataStore, string text)
    {
        // Only the text is passed, so the XML importer's defaults choose the buffer and range.
        return dataStore.GetDataImporter(DataFormat.Xml).Import(text);
    }

    /// <summary>
    ///     Imports the specified <paramref name="text" /> to the specified <see cref="DwBuffer" /> in the
    ///     <see cref="DataStore" />.
    /// </summary>
    /// <param name="dataStore">The data store.</param>
    /// <param name="text">The data string to import.</param>
    /// <param name="dwbuffer">The <see cref="DwBuffer" /> to import into.</param>
    /// <returns>The number of rows imported.</returns>
    public static int ImportXml(this IDataStoreBase dataStore, string text, DwBuffer dwbuffer)
    {
        // Same chain as JSON: each omitted bound becomes -1 down to the seven-argument overload.
        return ImportXml(dataStore, text, dwbuffer, -1);
    }

    /// <summary>
    ///     Imports the specified <paramref name="startRow" /> of specified data string to the specified
    ///     <see cref="DwBuffer" /> in the <see cref="DataStore" />.
    /// </summary>
    /// <param name="dataStore">The data store.</param>
    /// <param name="text">The data string to import.</param>
    /// <param name="dwbuffer">The <see cref="DwBuffer" /> to import into.</param>
    /// <param name="startRow">The row number to start import.</param>
    /// <returns>The number of rows imported.</returns>
    public static int ImportXml(this IDataStoreBase dataStore, string text, DwBuffer dwbuffer, int startRow)
    {
        // Passes -1 as the end row.
        return ImportXml(dataStore, text, dwbuffer, startRow, -1);
    }

    /// <summary>
    ///     Imports the specified rows of the specified data string to the specified <see cref="DwBuffer" /> in the
    ///     <see cref="DataStore" />.
    /// </summary>
    /// <param name="dataStore">The data store.</param>
    /// <param name="text">The data string to import.</param>
    /// <param name="dwbuffer">The <see cref="DwBuffer" /> to import into.</param>
    /// <param name="startRow">The row number to start import.</param>
    /// <param name="endRow">The row number to end import.</param>
    /// <returns>The number of rows imported.</returns>
    public static int ImportXml(this IDataStoreBase dataStore, string text, DwBuffer dwbuffer, int startRow,
        int endRow)
    {
        // Passes -1 as the start column.
        return ImportXml(dataStore, text, dwbuffer, startRow, endRow, -1);
    }

    /// <summary>
    ///     Imports the specified rows and database column number of the specified data string to the specified
    ///     <see cref="DwBuffer" /> in the <see cref="DataStore" />.
    /// </summary>
    /// <param name="dataStore">The data store.</param>
    /// <param name="text">The data string to import.</param>
    /// <param name="dwbuffer">The <see cref="DwBuffer" /> to import into.</param>
    /// <param name="startRow">The row number to start import.</param>
    /// <param name="endRow">The row number to end import.</param>
    /// <param name="startColumn">The column number to start import.</param>
    /// <returns>The number of rows imported.</returns>
    public static int ImportXml(this IDataStoreBase dataStore, string text, DwBuffer dwbuffer, int startRow,
        int endRow, int startColumn)
    {
        // Passes -1 as the end column.
        return ImportXml(dataStore, text, dwbuffer, startRow, endRow, startColumn, -1);
    }

    /// <summary>
    ///     Imports the specified rows and database columns of the data string to the specified <see cref="DwBuffer" /> in the
    ///     <see cref="DataStore" />.
    /// </summary>
    /// <param name="dataStore">The data store.</param>
    /// <param name="text">The data string to import.</param>
    /// <param name="dwbuffer">The <see cref="DwBuffer" /> to import into.</param>
    /// <param name="startRow">The row number to start import.</param>
    /// <param name="endRow">The row number to end import.</param>
    /// <param name="startColumn">The column number to start import.</param>
    /// <param name="endColumn">The column number to end import.</param>
    /// <returns>The number of rows imported.</returns>
    public static int ImportXml(this IDataStoreBase dataStore, string text, DwBuffer dwbuffer, int startRow,
        int endRow, int startColumn, int endColumn)
    {
        // Passes -1 as the store start column.
        return ImportXml(dataStore, text, dwbuffer, startRow, endRow, startColumn, endColumn, -1);
    }

    /// <summary>
    ///     Imports the specified rows and database columns of the data string to the specified column number in the specified
    ///     <see cref="DwBuffer" /> in the <see cref="DataStore" />.
    /// </summary>
    /// <param name="dataStore">The data store.</param>
    /// <param name="text">The data string to import.</param>
    /// <param name="dwbuffer">The <see cref="DwBuffer" /> to import into.</param>
    /// <param name="startRow">The row number to start import.</param>
    /// <param name="endRow">The row number to end import.</param>
    /// <param name="startColumn">The column number to start import. (DataWindow)</param>
    /// <param name="endColumn">The column number to end import. (DataWindow)</param>
    /// <param name="dwStartColumn">The column number to start import.</param>
    /// <returns>The number of rows imported.</returns>
    public static int ImportXml(this IDataStoreBase dataStore, string text, DwBuffer dwbuffer, int startRow,
        int endRow, int startColumn, int endColumn, int dwStartColumn)
    {
        // Every ranged XML import ends here. startColumn and endColumn are database columns, while
        // dwStartColumn counts store columns.
        return dataStore.GetDataImporter(DataFormat.Xml)
            .Import(text, dwbuffer, startRow, endRow, startColumn, endColumn, dwStartColumn);
    }

    /// <summary>
    ///     Imports xml data to the <see cref="DataStore" /> by key.
    /// </summary>
    /// <param name="dataStore">The data store.</param>
    /// <param name="text">The xml data to import.</param>
    /// <returns>The number of rows imported.</returns>
    public static int ImportXmlByKey(this IDataStoreBase dataStore, string text)
    {
        // Keyed XML import: matching rows by key is handled by the importer.
        return dataStore.GetDataImporter(DataFormat.Xml).ImportByKey(text);
    }

    /// <summary>
    ///     Imports the specified <paramref name="text" /> to the specified <see cref="DwBuffer" /> in the
    ///     <see cref="DataStore" /> by key.
    /// </summary>
    /// <param name="dataStore">The data store.</param>
    /// <param name="text">The data string to import.</param>
    /// <param name="dwbuffer">The <see cref="DwBuffer" /> to import into.</param>
    /// <returns>The number of rows imported.</returns>
    public static int ImportXmlByKey(this IDataStoreBase dataStore, string text, DwBuffer dwbuffer)
    {
        // Passes -1 as the start row; the keyed chain has row bounds only.
        return ImportXmlByKey(dataStore, text, dwbuffer, -1);
    }

    /// <summary>
    ///     Imports the specified <paramref name="startRow" /> of the <paramref name="text" /> to the specified
    ///     <see cref="DwBuffer" /> in the <see cref="DataStore" /> by key.
    /// </summary>
    /// <param name="dataStore">The data store.</param>
    /// <param name="text">The data string to import.</param>
    /// <param name="dwbuffer">The <see cref="DwBuffer" /> to import into.</param>
    /// <param name="startRow">The row number to start import.</param>
    /// <returns>The number of rows imported.</returns>
    public static int ImportXmlByKey(this IDataStoreBase dataStore, string text, DwBuffer dwbuffer, int startRow)
    {
        // Passes -1 as the end row.
        return ImportXmlByKey(dataStore, text, dwbuffer, startRow, -1);
    }

    /// <summary>
    ///     Imports the specified rows of data string to the specified <see cref="DwBuffer" /> in the
    ///     <see cref="DataStore" /> by key.
    /// </summary>
    /// <param name="dataStore">The data store.</param>
    /// <param name="text">The data string to import.</param>
    /// <param name="dwbuffer">The <see cref="DwBuffer" /> to import into.</param>
    /// <param name="startRow">The row number to start import.</param>
    /// <param name="endRow">The row number to end import.</param>
    /// <returns>The number of rows imported.</returns>
    public static int ImportXmlByKey(this IDataStoreBase dataStore, string text, DwBuffer dwbuffer, int startRow,
        int endRow)
    {
        // Every keyed XML import with a buffer ends here.
        return dataStore.GetDataImporter(DataFormat.Xml).ImportByKey(text, dwbuffer, startRow, endRow);
    }

    /// <summary>
    ///     Exports the <see cref="DataStore" /> to xml data.
    /// </summary>
    /// <param name="dataStore">The data store.</param>
    /// <returns>The xml string export from the <see cref="IDataStore" />.</returns>
    public static string ExportXml(this IDataStoreBase dataStore)
    {
        // The default export uses MappingMethod.Key, as the JSON default does.
        return ExportXml(dataStore, MappingMethod.Key);
    }

    /// <summary>
    ///     Exports the <see cref="DataStore" /> to xml data using the specified import mapping method.
    /// </summary>
    /// <param name="dataStore">The data store.</param>
    /// <param name="importMapping">The mapping method used to import the data.</param>
    /// <returns>The xml string export from the <see cref="IDataStore" />.</returns>
    public static string ExportXml(this IDataStoreBase dataStore, MappingMethod importMapping)
    {
        // Given only a mapping method, this exports the primary buffer with all bounds set to -1,
        // through the ranged overload.
        return ExportXml(dataStore, DwBuffer.Primary, -1, -1, -1, -1, importMapping);
    }

    /// <summary>
    ///     Exports the <see cref="DataStore" /> to xml data using the specified import mapping method.
    /// </summary>
    /// <param name="dataStore">The data store.</param>
    /// <param name="changedOnly">The value indicating wether export contains changed items only or not.</param>
    /// <param name="importMapping">The mapping method used to import the data.</param>
    /// <returns>The xml string export from the <see cref="IDataStore" />.</returns>
    public static string ExportXml(this IDataStoreBase dataStore, bool changedOnly, MappingMethod importMapping)
    {
        // Has no buffer or range argument; buffer choice and change tracking are left to the
        // exporter.
        return dataStore.GetDataExporter(DataFormat.Xml).Export(changedOnly, importMapping);
    }

    /// <summary>
    ///     Exports the specified <see cref="DwBuffer" /> from the <see cref="DataStore" /> to xml data using the specified
    ///     import mapping method.
    /// </summary>
    /// <param name="dataStore">The data store.</param>
    /// <param name="dwbuffer">The data buffer to export the data from.</param>
    /// <param name="changedOnly">The value indicating wether export contains changed items only or not.</param>
    /// <param name="importMapping">The mapping method used to import the data.</param>
    /// <returns>The xml string export from the <see cref="IDataStore" />.</returns>
    public static string ExportXml(this IDataStoreBase dataStore, DwBuffer dwbuffer, bool changedOnly,
        MappingMethod importMapping)
    {
        // One buffer with the changed-only flag; no range can be given here.
        return dataStore.GetDataExporter(DataFormat.Xml).Export(dwbuffer, changedOnly, importMapping);
    }

    /// <summary>
    ///     Exports the <see cref="DwBuffer" />(s) to xml data using the specified import mapping method.
    /// </summary>
    /// <param name="dataStore">The data store.</param>
    /// <param name="primaryData">The value indicating whether export contains <see cref="DwBuffer.Primary" /> items or not.</param>
    /// <param name="filterData">The value indicating whether export contains <see cref="DwBuffer.Filter" /> items or not.</param>
    /// <param name="deleteData">The value indicating whether export contains <see cref="DwBuffer.Delete" /> items or not.</param>
    /// <param name="dwcdata">The value indicating whether export contains <see cref="DwBuffer.Dwc" /> items or not.</param>
    /// <param name="importMapping">The mapping method used to import the data.</param>
    /// <returns>The xml string export from the <see cref="IDataStore" />.</returns>
    public static string ExportXml(this IDataStoreBase dataStore, bool primaryData, bool filterData,
        bool deleteData, bool dwcdata, MappingMethod importMapping)
    {
        // One flag per buffer; the exporter decides how the chosen buffers are combined.
        return dataStore.GetDataExporter(DataFormat.Xml)
            .Export(primaryData, filterData, deleteData, dwcdata, importMapping);
    }

    /// <summary>
    ///     Exports the specified <see cref="DwBuffer" /> from the <see cref="DataStore" /> to xml data using the specified
    ///     import mapping method.
    /// </summary>
    /// <param name="dataStore">The data store.</param>
    /// <param name="dwbuffer">The data buffer to export the data from.</param>
    /// <param name="importMapping">The mapping method used to import the data.</param>
    /// <returns>The xml string export from the <see cref="IDataStore" />.</returns>
    public static string ExportXml(this IDataStoreBase dataStore, DwBuffer dwbuffer, MappingMethod importMapping)
    {
        // Passes -1 as the start row.
        return ExportXml(dataStore, dwbuffer, -1, importMapping);
    }

    /// <summary>
    ///     Exports the specified <paramref name="startRow" /> from the specified <see cref="DwBuffer" /> in the
    ///     <see cref="DataStore" /> to xml data using the specified import mapping method.
    /// </summary>
    /// <param name="dataStore">The data store.</param>
    /// <param name="dwbuffer">The data buffer to export the data from.</param>
    /// <param name="startRow">The row number to start the export.</param>
    /// <param name="importMapping">The mapping method used to import the data.</param>
    /// <returns>The xml string export from the <see cref="IDataStore" />.</returns>
    public static string ExportXml(this IDataStoreBase dataStore, DwBuffer dwbuffer, int startRow,
        MappingMethod importMapping)
    {
        // Passes -1 as the end row.
        return ExportXml(dataStore, dwbuffer, startRow, -1, importMapping);
    }

    /// <summary>
    ///     Exports the specified rows from the specified <see cref="DwBuffer" /> in the <see cref="DataStore" /> to xml data
    ///     using the specified mapping method.
    /// </summary>
    /// <param name="dataStore">The data store.</param>
    /// <param name="dwbuffer">The data buffer to export the data from.</param>
    /// <param name="startRow">The row number to start the export.</param>
    /// <param name="endRow">The row number to stop the export.</param>
    /// <param name="importMapping">The mapping method used to import the data.</param>
    /// <returns>The xml string export from the <see cref="IDataStore" />.</returns>
    public static string ExportXml(this IDataStoreBase dataStore, DwBuffer dwbuffer, int startRow, int endRow,
        MappingMethod importMapping)
    {
        // Passes -1 as the start column.
        return ExportXml(dataStore, dwbuffer, startRow, endRow, -1, importMapping);
    }

    /// <summary>
    ///     Exports the specified rows and starting database column number from the specified <see cref="DwBuffer" /> in the
    ///     <see cref="DataStore" /> to xml data using the specified mapping method.
    /// </summary>
    /// <param name="dataStore">The data store.</param>
    /// <param name="dwbuffer">The data buffer to export the data from.</param>
    /// <param name="startRow">The row number to start the export.</param>
    /// <param name="endRow">The row number to stop the export.</param>
    /// <param name="startColumn">The database column to start the export.</param>
    /// <param name="importMapping">The mapping method used to import the data.</param>
    /// <returns>The xml string export from the <see cref="IDataStore" />.</returns>
    public static string ExportXml(this IDataStoreBase dataStore, DwBuffer dwbuffer, int startRow, int endRow,
        int startColumn, MappingMethod importMapping)
    {
        // Passes -1 as the end column.
        return ExportXml(dataStore, dwbuffer, startRow, endRow, startColumn, -1, importMapping);
    }

    /// <summary>
    ///     Exports the specified rows and database columns from the specified <see cref="DwBuffer" /> in the
    ///     <see cref="DataStore" /> to xml data using the specified mapping method.
    /// </summary>
    /// <param name="dataStore">The data store.</param>
    /// <param name="dwbuffer">The data buffer to export the data from.</param>
    /// <param name="startRow">The row number to start the export.</param>
    /// <param name="endRow">The row number to stop the export.</param>
    /// <param name="startColumn">The database column to start the export.</param>
    /// <param name="endColumn">The database column to stop the export.</param>
    /// <param name="importMapping">The mapping method used to import the data.</param>
    /// <returns>The xml string export from the <see cref="IDataStore" />.</returns>
    public static string ExportXml(this IDataStoreBase dataStore, DwBuffer dwbuffer, int startRow, int endRow,
        int startColumn, int endColumn, MappingMethod importMapping)
    {
        // Every ranged XML export ends here, with bounds passed through unchecked.
        return dataStore.GetDataExporter(DataFormat.Xml)
            .Export(dwbuffer, startRow, endRow, startColumn, endColumn, importMapping);
    }

    /// <summary>
    ///     Exports the <see cref="DataStore" /> to xml data in plain text format.
    /// </summary>
    /// <param name="dataStore">The data store.</param>
    /// <returns>The xml string export from the <see cref="IDataStore" />.</returns>
    public static string ExportPlainXml(this IDataStoreBase dataStore)
    {
        // The default plain XML export covers the primary buffer with all bounds set to -1.
        return ExportPlainXml(dataStore, DwBuffer.Primary, -1, -1, -1, -1);
    }

    /// <summary>
    ///     Exports the <see cref="DataStore" /> to xml data in plain text format.
    /// </summary>
    /// <param name="dataStore">The data store.</param>
    /// <param name="changedOnly">The value indicating wether export contains changed items only or not.</param>
    /// <returns>The xml string export from the <see cref="IDataStore" />.</returns>
    public static string ExportPlainXml(this IDataStoreBase dataStore, bool changedOnly)
    {
        // Plain changed-only export with no mapping method.
        return dataStore.GetDataExporter(DataFormat.Xml).ExportPlain(changedOnly);
    }

    /// <summary>
    ///     Exports the <paramref name="dwbuffer" />(s) to xml data in plain text format.
    /// </summary>
    /// <param name="dataStore">The data store.</param>
    /// <param name="dwbuffer">The data buffer to export the data from.</param>
    /// <param name="changedOnly">The value indicating wether export contains changed items only or not.</param>
    /// <returns>The xml string export from the <see cref="IDataStore" />.</returns>
    public static string ExportPlainXml(this IDataStoreBase dataStore, DwBuffer dwbuffer, bool changedOnly)
    {
        // Plain export of one buffer with the changed-only flag.
        return dataStore.GetDataExporter(DataFormat.Xml).ExportPlain(dwbuffer, changedOnly);
    }

    /// <summary>
    ///     Exports the <see cref="DwBuffer" />(s) specified to xml data in plain text format.
    /// </summary>
    /// <param name="dataStore">The data store.</param>
    /// <param name="primaryData">The value indicating whether export contains <see cref="DwBuffer.Primary" /> items or not.</param>
    /// <param name="filterData">The value indicating whether export contains <see cref="DwBuffer.Filter" /> items or not.</param>
    /// <param name="deleteData">The value indicating whether export contains <see cref="DwBuffer.Delete" /> items or not.</param>
    /// <param name="dwcdata">The value indicating whether export contains <see cref="DwBuffer.Dwc" /> items or not.</param>
    /// <returns>The xml string export from the <see cref="IDataStore" />.</returns>
    public static string ExportPlainXml(this IDataStoreBase dataStore, bool primaryData, bool filterData,
        bool deleteData, bool dwcdata)
    {
        // Plain export with one flag per buffer.
        return dataStore.GetDataExporter(DataFormat.Xml)
            .ExportPlain(primaryData, filterData, deleteData, dwcdata);
    }

    /// <summary>
    ///     Exports the specified <paramref name="dwbuffer" /> from the <see cref="DataStore" /> to xml data in plain text
    ///     format.
    /// </summary>
    /// <param name="dataStore">The data store.</param>
    /// <param name="dwbuffer">The data buffer to export the data from.</param>
    /// <returns>The xml string export from the <see cref="IDataStore" />.</returns>
    public static string ExportPlainXml(this IDataStoreBase dataStore, DwBuffer dwbuffer)
    {
        // Passes -1 as the start row.
        return ExportPlainXml(dataStore, dwbuffer, -1);
    }

    /// <summary>
    ///     Exports the specified <paramref name="startRow" /> from the <paramref name="dwbuffer" /> in the
    ///     <see cref="DataStore" /> to xml data in plain text format.
    /// </summary>
    /// <param name="dataStore">The data store.</param>
    /// <param name="dwbuffer">The data buffer to export the data from.</param>
    /// <param name="startRow">The row number to start the export.</param>
    /// <returns>The xml string export from the <see cref="IDataStore" />.</returns>
    public static string ExportPlainXml(this IDataStoreBase dataStore, DwBuffer dwbuffer, int startRow)
    {
        // Passes -1 as the end row.
        return ExportPlainXml(dataStore, dwbuffer, startRow, -1);
    }

    /// <summary>
    ///     Exports the specified rows from the <paramref name="dwbuffer" /> in the <see cref="DataStore" /> to xml data in
    ///     plain text format.
    /// </summary>
    /// <param name="dataStore">The data store.</param>
    /// <param name="dwbuffer">The data buffer to export the data from.</param>
    /// <param name="startRow">The row number to start the export.</param>
    /// <param name="endRow">The row number to stop the export.</param>
    /// <returns>The xml string export from the <see cref="IDataStore" />.</returns>
    public static string ExportPlainXml(this IDataStoreBase dataStore, DwBuffer dwbuffer, int startRow, int endRow)
    {
        // Passes -1 as the start column.
        return ExportPlainXml(dataStore, dwbuffer, startRow, endRow, -1);
    }

    /// <summary>
    ///     Exports the specified rows and starting database column number from the <paramref name="dwbuffer" /> in the
    ///     <see cref="DataStore" /> to xml data in plain text format.
    /// </summary>
    /// <param name="dataStore">The data store.</param>
    /// <param name="dwbuffer">The data buffer to export the data from.</param>
    /// <param name="startRow">The row number to start the export.</param>
    /// <param name="endRow">The row number to stop the export.</param>
    /// <param name="startColumn">The database column to start the export.</param>
    /// <returns>The xml string export from the <see cref="IDataStore" />.</returns>
    public static string ExportPlainXml(this IDataStoreBase dataStore, DwBuffer dwbuffer, int startRow, int endRow,
        int startColumn)
    {
        // Passes -1 as the end column.
        return ExportPlainXml(dataStore, dwbuffer, startRow, endRow, startColumn, -1);
    }

    /// <summary>
    ///     Exports the specified rows and database columns from the <paramref name="dwbuffer" /> in the
    ///     <see cref="DataStore" /> to xml data in plain text format.
    /// </summary>
    /// <param name="dataStore">The data store.</param>
    /// <param name="dwbuffer">The data buffer to export the data from.</param>
    /// <param name="startRow">The row number to start the export.</param>
    /// <param name="endRow">The row number to stop the export.</param>
    /// <param name="startColumn">The database column to start the export.</param>
    /// <param name="endColumn">The database column to stop the export.</param>
    /// <returns>The xml string export from the <see cref="IDataStore" />.</returns>
    public static string ExportPlainXml(this IDataStoreBase dataStore, DwBuffer dwbuffer, int startRow, int endRow,
        int startColumn, int endColumn)
    {
        // Every ranged plain XML export ends here.
        return dataStore.GetDataExporter(DataFormat.Xml)
            .ExportPlain(dwbuffer, startRow, endRow, startColumn, endColumn);
    }

    #endregion

    #region Row Import/Export

    /// <summary>
    /// Loads one JSON row into the given row of the chosen buffer, which is primary unless stated.
    /// The returned int comes from the importer unchanged.
    /// </summary>
    public static int ImportRowFromJson(this IDataStoreBase dataStore, string text, int row,
        DwBuffer dwBuffer = DwBuffer.Primary)
    {
        return dataStore.GetDataImporter(DataFormat.Json).ImportRow(text, row, dwBuffer);
    }

    /// <summary>
    /// The XML counterpart of the single-row JSON import, with the same buffer default.
    /// </summary>
    public static int ImportRowFromXml(this IDataStoreBase dataStore, string text, int row,
        DwBuffer dwBuffer = DwBuffer.Primary)
    {
        return dataStore.GetDataImporter(DataFormat.Xml).ImportRow(text, row, dwBuffer);
    }

    /// <summary>
    /// Unlike ImportString, this lets the caller pick the buffer for a single tab-separated row.
    /// </summary>
    public static int ImportRowFromString(this IDataStoreBase dataStore, string text, int row,
        DwBuffer dwBuffer = DwBuffer.Primary)
    {
        return dataStore.GetDataImporter(DataFormat.Text).ImportRow(text, row, dwBuffer);
    }

    /// <summary>
    /// Exports one row of the chosen buffer as JSON, with no mapping method or column range.
    /// </summary>
    public static string ExportRowAsJson(this IDataStoreBase dataStore, int row,
        DwBuffer dwBuffer = DwBuffer.Primary)
    {
        return dataStore.GetDataExporter(DataFormat.Json).ExportRow(row, dwBuffer);
    }

    /// <summary>
    /// Exports one row as XML, with the same buffer default as the JSON row export.
    /// </summary>
    public static string ExportRowAsXml(this IDataStoreBase dataStore, int row,
        DwBuffer dwBuffer = DwBuffer.Primary)
    {
        return dataStore.GetDataExporter(DataFormat.Xml).ExportRow(row, dwBuffer);
    }

    /// <summary>
    /// Exports one row as tab-separated text. No heading flag is offered, unlike ExportString.
    /// </summary>
    public static string ExportRowAsString(this IDataStoreBase dataStore, int row,
        DwBuffer dwBuffer = DwBuffer.Primary)
    {
        return dataStore.GetDataExporter(DataFormat.Text).ExportRow(row, dwBuffer);
    }

    #endregion
}
