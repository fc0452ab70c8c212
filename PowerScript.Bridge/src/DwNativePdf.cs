/*
 * Holds native PDF export settings, every one of them expression-capable: orientation, size, image
 * format, PDF standard, restrictions, two passwords and a print-spec flag. The settable interface
 * and the read-only interface return the same objects, so the read-only view reflects edits. Clone
 * builds a new element on the given expression manager and clones all eight settings into it,
 * making each clone with that manager.
 */
using DallaVo.Data;

namespace PowerScript.Bridge;

internal class DwNativePdf : DwElement<IDwNativePdf>, IDwNativePdf {
    /// <summary>
    /// The constructor creates none of the eight settings, so each is null until assigned, and
    /// Clone calls Clone on all of them.
    /// </summary>
    public DwNativePdf(IDwExpressionManager exprManager) : base(exprManager) {
    }

    public IExpressionable<DwPdfOrientation> CustomOrientation { get; set; }

    public IExpressionable<DwPdfSize> CustomSize { get; set; }

    public IExpressionable<DwPdfImageFormat> ImageFormat { get; set; }

    public IExpressionable<string> MasterPassword { get; set; }

    public IExpressionable<DwPdfStandard> PdfStandard { get; set; }

    public IExpressionable<string> Restrictions { get; set; }

    public IExpressionable<string> UserPassword { get; set; }

    public IExpressionable<bool> UsePrintSpec { get; set; }

    IReadOnlyExpressionable<DwPdfOrientation> IDwReadOnlyNativePdf.CustomOrientation => CustomOrientation;

    IReadOnlyExpressionable<DwPdfSize> IDwReadOnlyNativePdf.CustomSize => CustomSize;

    IReadOnlyExpressionable<DwPdfImageFormat> IDwReadOnlyNativePdf.ImageFormat => ImageFormat;

    IReadOnlyExpressionable<string> IDwReadOnlyNativePdf.MasterPassword => MasterPassword;

    IReadOnlyExpressionable<DwPdfStandard> IDwReadOnlyNativePdf.PdfStandard => PdfStandard;

    IReadOnlyExpressionable<string> IDwReadOnlyNativePdf.Restrictions => Restrictions;

    IReadOnlyExpressionable<string> IDwReadOnlyNativePdf.UserPassword => UserPassword;

    IReadOnlyExpressionable<bool> IDwReadOnlyNativePdf.UsePrintSpec => UsePrintSpec;

    /// <inheritdoc />
    internal override IDwNativePdf Clone(IDwExpressionManager exprManager) => new DwNativePdf(exprManager) {
        CustomOrientation = CustomOrientation.Clone(exprManager),
        CustomSize = CustomSize.Clone(exprManager),
        ImageFormat = ImageFormat.Clone(exprManager),
        MasterPassword = MasterPassword.Clone(exprManager),
        PdfStandard = PdfStandard.Clone(exprManager),
        Restrictions = Restrictions.Clone(exprManager),
        UserPassword = UserPassword.Clone(exprManager),
        UsePrintSpec = UsePrintSpec.Clone(exprManager)
    };
}
