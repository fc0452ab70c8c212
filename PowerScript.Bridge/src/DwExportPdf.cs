/*
 * Holds the PDF export settings: the chosen method plus three sub-sections for distilling, native
 * PDF and XSL-FO output. Both constructors create all three sub-sections on the node's expression
 * manager, so they are non-null from the start. Clone builds a new node on the target manager,
 * copies Method, and then swaps each sub-section for a DwClone copy.
 */
namespace PowerScript.Bridge;

using System.Diagnostics.CodeAnalysis;
using DallaVo.Data;

#pragma warning disable CS1591
internal class DwExportPdf : DwNode<IDwExportPdf>, IDwExportPdf
{
    /// <summary>
    /// Mutates instance of <see cref="IDwExportPdf"/>
    /// </summary>
    public DwExportPdf(string syntax)
        : base(syntax)
    {
        // The sub-sections use this.ExprManager, which base(syntax) has set, so they share the
        // node's expression manager.
        this.Distill = new DwPdfDistill(this.ExprManager);
        this.NativePdf = new DwNativePdf(this.ExprManager);
        this.Xslfop = new DwPdfXslfop(this.ExprManager);
    }

    /// <summary>
    /// Mutates instance of <see cref="IDwExportPdf"/>
    /// </summary>
    internal DwExportPdf(IDwExpressionManager exprManager)
        : base(exprManager)
    {
        // Clone goes through this constructor, so these fresh sub-sections are created first and
        // then overwritten by the cloned ones in Clone's initializer.
        this.Distill = new DwPdfDistill(this.ExprManager);
        this.NativePdf = new DwNativePdf(this.ExprManager);
        this.Xslfop = new DwPdfXslfop(this.ExprManager);
    }

    /// <inheritdoc />
    public override DwNodeType Node => DwNodeType.ExportPdf;

    /// <inheritdoc />
    public IDwPdfDistill Distill { get; set; }

    /// <inheritdoc />
    public DwPdfMethod Method { get; set; }

    /// <inheritdoc />
    public IDwNativePdf NativePdf { get; set; }

    /// <inheritdoc />
    public IDwPdfXslfop Xslfop { get; set; }

    /// <inheritdoc cref="IDwExportPdf.Distill" />
    IDwReadOnlyPdfDistill IDwReadOnlyExportPdf.Distill => this.Distill;

    /// <inheritdoc cref="IDwExportPdf.Method" />
    DwPdfMethod IDwReadOnlyExportPdf.Method => this.Method;

    /// <inheritdoc cref="IDwExportPdf.NativePdf" />
    IDwReadOnlyNativePdf IDwReadOnlyExportPdf.NativePdf => this.NativePdf;

    /// <inheritdoc cref="IDwExportPdf.Xslfop" />
    IDwReadOnlyPdfXslfop IDwReadOnlyExportPdf.Xslfop => this.Xslfop;

    /// <inheritdoc />
    internal override IDwExportPdf Clone([NotNull] IDwExpressionManager exprManager) =>
        new DwExportPdf(exprManager)
        {
            Method = this.Method,
            Distill = DwClone.Clone(this.Distill, exprManager),
            NativePdf = DwClone.Clone(this.NativePdf, exprManager),
            Xslfop = DwClone.Clone(this.Xslfop, exprManager),
        };
}
#pragma warning restore CS1591
