using System.Collections.Generic;

namespace DallaVo.Data;

/// <summary>
/// Adds a settable DataObject and a read-only list of nest arguments to the shared element
/// contract.
/// </summary>
public interface IReportMeta : IDw<IReportMeta>, IReadOnlyDwoElement
{
    /// <summary>
    /// Gets or sets the data object associated with the report.
    /// </summary>
    string DataObject { get; set; }

    /// <summary>
    /// Gets the list of arguments for nested reports.
    /// </summary>
    IReadOnlyList<string> Nest_Arguments { get; }
}
