/*
 * Holds the paper size and source choices, readable through a read-only view. Clone copies both
 * values into a new element bound to the supplied expression manager, so it shares nothing with
 * the source.
 */
using DallaVo.Data;

namespace PowerScript.Bridge;

/// <summary>
/// Implmentation of the <see cref="IDwPrintPaper"/> interface.
/// </summary>
internal class DwPrintPaper : DwElement<IDwPrintPaper>, IDwPrintPaper, IDwReadOnlyPrintPaper
{
    public DwPrintPaper(IDwExpressionManager exprManager) : base(exprManager)
    {
    }

    public DwPrintPaperSize Size { get; set; }

    public DwPrintPaperSource Source { get; set; }

    DwPrintPaperSize IDwReadOnlyPrintPaper.Size => this.Size;

    DwPrintPaperSource IDwReadOnlyPrintPaper.Source => this.Source;

    internal override IDwPrintPaper Clone(IDwExpressionManager exprManager)
    {
        return new DwPrintPaper(exprManager)
        {
            Size = this.Size,
            Source = this.Source,
        };
    }
}
