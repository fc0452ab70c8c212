/*
 * Read-only PDF export settings: Method holds a DwPdfMethod, and Distill, NativePdf and Xslfop
 * return nested read-only settings objects.
 */
using DallaVo.Data;

namespace PowerScript.Bridge
{
	#region ReadOnlyExportPdf interface

	public partial interface IDwReadOnlyExportPdf // Export.Pdf
	{
		// Read-only properties from Export.Pdf
		IDwReadOnlyPdfDistill Distill { get; }
		DwPdfMethod Method { get; }
		IDwReadOnlyNativePdf NativePdf { get; }
		IDwReadOnlyPdfXslfop Xslfop { get; }
	}

	#endregion
}
