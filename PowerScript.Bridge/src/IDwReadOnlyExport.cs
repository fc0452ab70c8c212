/*
 * Read-only export settings, grouping the nested Pdf, Xhtml and Xml export interfaces.
 */
namespace PowerScript.Bridge
{
	#region ReadOnlyExport interface

	public partial interface IDwReadOnlyExport // Export
	{
		// Read-only properties from Export
		IDwReadOnlyExportPdf Pdf { get; }
		IDwReadOnlyExportXhtml Xhtml { get; }
		IDwReadOnlyExportXml Xml { get; }
	}

	#endregion
}
