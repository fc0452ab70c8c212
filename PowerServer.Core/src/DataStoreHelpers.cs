using System.Collections.Generic;
using System.Linq;
using DallaVo.Data;
using PowerServer.Core;
using RalmeLia.Data;

/// <summary>
/// Reads and writes the rows of a DataStore in the formats the client uses.
/// </summary>
internal static class DataStoreHelpers
{
    private sealed class ColumnContext
    {
        public IDwColumn column;
    }

    /// <summary>
    /// The store's rows, all buffers, as JSON; other formats are not written.
    /// </summary>
    public static string Export(IDataStoreBase dataStore, DataFormat dataFormat, DwDataFormat dwDataFormat)
    {
        if (dataFormat != DataFormat.Json)
        {
            throw new InvalidOperationException(string.Format(Messages.UnsupportedDataFormat(), dataFormat));
        }
        return dataStore.ExportJson();
    }

    /// <summary>
    /// The primary rows up to a limit, as JSON.
    /// </summary>
    public static string ExportRows(IDataStoreBase dataStore, DataFormat dataFormat, int rowLimit)
    {
        if (dataFormat != DataFormat.Json)
        {
            throw new InvalidOperationException(string.Format(Messages.UnsupportedDataFormat(), dataFormat));
        }
        return dataStore.ExportJson(DwBuffer.Primary, 0, Math.Min(rowLimit, dataStore.RowCount) - 1, MappingMethod.Key);
    }

    /// <summary>
    /// The store's columns in order, each with its type.
    /// </summary>
    public static IList<ColumnDescriptor> GetColumns(IDataStoreBase dataStore)
    {
        return dataStore.DwMeta.DataWindow.Table.Columns
            .Select((column, index) => new ColumnDescriptor(index, column.Name, column.ClrType, column.Length, 0))
            .ToList();
    }

    /// <summary>
    /// Reads rows the client sent, as JSON, into a buffer of the store.
    /// </summary>
    public static void ApplyStatement(IDataStoreBase dataStore, string rows, DwBuffer buffer)
    {
        dataStore.ImportJson(rows, buffer);
    }

    /// <summary>
    /// Sets the values of the state's rows on new rows of the store, column by column.
    /// </summary>
    public static void Load(IDataStoreBase dataStore, DataWindowState state)
    {
        foreach (var values in state.GetRows())
        {
            var row = ((DataStore)dataStore).InsertRow(dataStore.RowCount);
            for (short column = 0; column < values.Length; column++)
            {
                dataStore.SetItem(row, column, values[column]);
            }
        }
    }

    /// <summary>
    /// Reads the rows of one buffer the client sent, in the standard row form that keeps each row's
    /// id and status (a row of the delete buffer is read as deleted); none when it sent no text.
    /// </summary>
    public static void Load(IDataStoreBase dataStore, object rows, DwBuffer buffer)
    {
        if (rows is string text && !string.IsNullOrWhiteSpace(text))
        {
            new DwStandardRowImporter(dataStore).Import(text, buffer);
        }
    }

    /// <summary>
    /// Computed rows are worked out by the store itself, so the values the client sent for them are
    /// not read.
    /// </summary>
    public static void Load(IDataStoreBase dataStore, string computeRows)
    {
    }
}
