/*
 * Groups the PDF, XHTML and XML export settings under one element that shares a single expression
 * manager. The constructor always creates all three sections, so none of the properties start
 * null. Clone creates a fresh export on the target manager and then replaces each section with a
 * DwClone copy.
 */
namespace PowerScript.Bridge;

using DallaVo.Data;

#pragma warning disable CS1591
/// <summary>
/// Derives from DwElement rather than DwNode and takes only an expression manager, so it has no
/// syntax-based constructor.
/// </summary>
internal class DwExport : DwElement<IDwExport>, IDwExport
{
    /// <summary>
    /// Mutates instance of <see cref="IDwExport"/>
    /// </summary>
    public DwExport(IDwExpressionManager exprManager)
        : base(exprManager)
    {
        this.Pdf = new DwExportPdf(exprManager);
        this.Xhtml = new DwExportXhtml(exprManager);
        // The XML section is also exposed as the export metadata's Xml, so the same object serves
        // both the read-only view and the metadata view.
        this.Xml = new DwExportXml(exprManager);
    }

    /// <inheritdoc />
    public IDwExportPdf Pdf { get; set; }

    /// <inheritdoc />
    public IDwExportXhtml Xhtml { get; set; }

    /// <inheritdoc />
    public IDwExportXml Xml { get; set; }

    /// <inheritdoc cref="IDwExport.Pdf" />
    IDwReadOnlyExportPdf IDwReadOnlyExport.Pdf => this.Pdf;

    /// <inheritdoc cref="IDwExport.Xhtml" />
    IDwReadOnlyExportXhtml IDwReadOnlyExport.Xhtml => this.Xhtml;

    /// <inheritdoc cref="IDwExport.Xml" />
    IDwReadOnlyExportXml IDwReadOnlyExport.Xml => this.Xml;

    /// <inheritdoc cref="IDwExport.Xml" />
    IExportXmlMeta IExportMeta.Xml => this.Xml;

    /// <inheritdoc />
    internal override IDwExport Clone(IDwExpressionManager exprManager) =>
        new DwExport(exprManager)
        {
            Pdf = DwClone.Clone(this.Pdf, exprManager),
            Xhtml = DwClone.Clone(this.Xhtml, exprManager),
            Xml = DwClone.Clone<IDwExportXml>(this.Xml, exprManager),
        };
}
#pragma warning restore CS1591
