/*
 * Maps names to LicenseState values.
 */
using System;
using System.Collections.Generic;

internal sealed class ErrorDetailCollection
{
    /// <summary>
    /// Keys compare ordinally and ignore case, so "Db" and "DB" share one entry.
    /// </summary>
    public Dictionary<string, LicenseState> Detail { get; set; } = new Dictionary<string, LicenseState>(StringComparer.OrdinalIgnoreCase);
}
