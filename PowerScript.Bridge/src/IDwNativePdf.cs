/*
 * Writable native PDF settings, each an IExpressionable value: orientation, size, image format,
 * standard, both passwords, restrictions and UsePrintSpec.
 */
using DallaVo.Data;

namespace PowerScript.Bridge;

public interface IDwNativePdf : IDwReadOnlyNativePdf, IDw<IDwNativePdf>, IDw
{
    new IExpressionable<DwPdfOrientation> CustomOrientation { get; set; }

    new IExpressionable<DwPdfSize> CustomSize { get; set; }

    new IExpressionable<DwPdfImageFormat> ImageFormat { get; set; }

    new IExpressionable<string> MasterPassword { get; set; }

    new IExpressionable<DwPdfStandard> PdfStandard { get; set; }

    /// <summary>
    /// Restrictions is held as a single string, not as a list.
    /// </summary>
    new IExpressionable<string> Restrictions { get; set; }

    new IExpressionable<string> UserPassword { get; set; }

    new IExpressionable<bool> UsePrintSpec { get; set; }
}
