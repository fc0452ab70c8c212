/*
 * Holds a print page range as text plus a RangeInclude choice, and Clone copies both into a new
 * element for the given manager.
 */
using DallaVo.Data;

namespace PowerScript.Bridge;

/// <summary>
/// Implementation of the <see cref="IDwPrintPage"/> interface.
/// </summary>
internal class DwPrintPage : DwElement<IDwPrintPage>, IDwPrintPage, IDwReadOnlyPrintPage
{

    public DwPrintPage(IDwExpressionManager exprManager) : base(exprManager)
    {
    }

    /// <summary>
    /// Starts as empty rather than null, so readers get a string even if no range is ever assigned,
    /// though a caller can still set null.
    /// </summary>
    public string Range { get; set; } = "";

    public DwPrintRangeIncludeType RangeInclude { get; set; }

    string IDwReadOnlyPrintPage.Range => this.Range;

    DwPrintRangeIncludeType IDwReadOnlyPrintPage.RangeInclude => this.RangeInclude;

    internal override IDwPrintPage Clone(IDwExpressionManager exprManager)
    {
        return new DwPrintPage(exprManager) { Range = this.Range, RangeInclude = this.RangeInclude };
    }
}
