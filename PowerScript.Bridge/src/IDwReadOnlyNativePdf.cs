/*
 * Read-only native PDF export settings, each an expressionable value: custom orientation and size,
 * image format, PDF standard, restrictions, the two password strings and UsePrintSpec.
 */
using DallaVo.Data;

namespace PowerScript.Bridge
{
	#region ReadOnlyNativePdf interface

	public partial interface IDwReadOnlyNativePdf // Export.Pdf.NativePdf
	{
		// Read-only properties from Export.Pdf.NativePdf
		IReadOnlyExpressionable<DwPdfOrientation> CustomOrientation { get; }
		IReadOnlyExpressionable<DwPdfSize> CustomSize { get; }
		IReadOnlyExpressionable<DwPdfImageFormat> ImageFormat { get; }
		IReadOnlyExpressionable<string> MasterPassword { get; }
		IReadOnlyExpressionable<DwPdfStandard> PdfStandard { get; }
		IReadOnlyExpressionable<string> Restrictions { get; }
		IReadOnlyExpressionable<string> UserPassword { get; }
		IReadOnlyExpressionable<bool> UsePrintSpec { get; }
	}

	#endregion
}
