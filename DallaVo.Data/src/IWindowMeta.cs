namespace DallaVo.Data;

/// <summary>
/// All four parts are settable, so table, processing, export and import can be replaced after
/// creation.
/// </summary>
public interface IWindowMeta : IDw<IWindowMeta>, IReadOnlyDwoElement
{
    /// <summary>
    /// Gets or sets the Data Window table.
    /// </summary>
    IDwTable Table { get; set; }

    /// <summary>
    /// Gets or sets the processing options.
    /// </summary>
    DwStyle Processing { get; set; }

    /// <summary>
    /// Gets or sets the export metadata.
    /// </summary>
    IExportMeta Export { get; set; }

    /// <summary>
    /// Gets or sets the import metadata.
    /// </summary>
    IImportMeta Import { get; set; }
}
