using System.Data;

namespace RalmeLia.Data;

/// <summary>
/// Extension methods for packing/unpacking format data and <see cref="DataTable"/>.
/// </summary>
public static partial class DataTableExtensions
{
    /// <summary>
    /// Adds a <see cref="DataTable"/> into <see cref="IDataPacker"/>.
    /// </summary>
    /// <param name="packer">The <see cref="IDataPacker"/> itself.</param>
    /// <param name="key">The key used for later get the table out of the pack, it must be unique within the packer.</param>
    /// <param name="value"><see cref="DataTable"/> i.e. the value to be add.</param>
    public static void AddDataTable(this IDataPacker packer, string key, DataTable value)
    {
        // The same checks are repeated in the overload because callers can reach either one
        // directly.
        Commons.Check.NotNull(packer, nameof(packer));
        Commons.Check.NotNull(key, nameof(key));
        Commons.Check.NotNull(value, nameof(value));

        // Exports every row, not only changed ones.
        packer.AddDataTable(key, value, false);
    }

    /// <summary>
    /// Adds a <see cref="DataTable"/> into <see cref="IDataPacker"/>.
    /// </summary>
    /// <param name="packer">The <see cref="IDataPacker"/> itself.</param>
    /// <param name="key">The key used for later get the table out of the pack, it must be unique within the packer.</param>
    /// <param name="value"><see cref="DataTable"/> i.e. the value to be add.</param>
    /// <param name="changedOnly">only export the changed data.</param>
    public static void AddDataTable(this IDataPacker packer, string key, DataTable value, bool changedOnly)
    {
        Commons.Check.NotNull(packer, nameof(packer));
        Commons.Check.NotNull(key, nameof(key));
        Commons.Check.NotNull(value, nameof(value));

        ((DataPacker)packer).AddFormater(key, new DataTablePackerFormater(value, changedOnly));
    }

    /// <summary>
    /// Get a <see cref="DataTable"/> from a formated text (out of <see cref="IDataPacker"/> or just a rapid extension method for the text to table conversion).
    /// </summary>
    /// <param name="dataPacker">The <see cref="IDataPacker"/> object</param>
    /// <param name="key">The key of table. </param>
    /// <returns>A <see cref="DataTable"/> object.</returns>
    public static DataTable? GetDataTable(this IDataPacker dataPacker, string key)
    {
        Commons.Check.NotNull(dataPacker, nameof(dataPacker));
        Commons.Check.NotNull(key, nameof(key));

        // A fresh table is built each call, so its columns are inferred from the first imported
        // entry, not from any existing schema.
        DataTable table = new DataTable();
        IDataTableImporter importer = new DataTableImporter(table);
        // The raw text is assumed present for the key; the null-forgiving operator only silences
        // the compiler.
        importer.Import(dataPacker.GetRaw(key)!, dataPacker.DataFormat);
        return table;
    }

    /// <summary>
    /// Get a <see cref="DataTable"/> from a formated text (out of <see cref="IDataUnpacker"/> or just a rapid extension method for the text to table conversion).
    /// </summary>
    /// <param name="dataUnPackage">The <see cref="IDataUnpacker"/> object</param>
    /// <param name="key">The key of table. </param>
    /// <returns>A <see cref="DataTable"/> object.</returns>
    public static DataTable? GetDataTable(this IDataUnpacker dataUnPackage, string key)
    {
        Commons.Check.NotNull(dataUnPackage, nameof(dataUnPackage));
        Commons.Check.NotNull(key, nameof(key));

        // Same as the packer overload: a new table with columns inferred from the data.
        DataTable table = new DataTable();
        IDataTableImporter importer = new DataTableImporter(table);
        importer.Import(dataUnPackage.GetRaw(key)!, dataUnPackage.DataFormat);
        return table;
    }
}
