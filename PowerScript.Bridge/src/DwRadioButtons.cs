/*
 * Holds radio-button layout settings (three flags and a column count) that can be set directly or
 * read through a read-only view.
 */
using DallaVo.Data;

namespace PowerScript.Bridge;

/// <summary>
/// Implementation of the <see cref="IDwRadioButtons"/> interface.
/// </summary>
internal class DwRadioButtons : DwElement<IDwRadioButtons>, IDwRadioButtons, IDwReadOnlyRadioButtons
{
    public DwRadioButtons(IDwExpressionManager exprManager) : base(exprManager)
    {
    }

    public bool ThreeD { get; set; }

    public int Columns { get; set; }

    public bool LeftText { get; set; }

    public bool Scale { get; set; }

    bool IDwReadOnlyRadioButtons.ThreeD => this.ThreeD;

    int IDwReadOnlyRadioButtons.Columns => this.Columns;

    bool IDwReadOnlyRadioButtons.LeftText => this.LeftText;

    bool IDwReadOnlyRadioButtons.Scale => this.Scale;

    internal override IDwRadioButtons Clone(IDwExpressionManager exprManager)
    {
        // Copies every setting by value into a new element tied to the given manager. Columns is
        // copied as is with no range check, so a zero or negative count carries over unchanged.
        return new DwRadioButtons(exprManager) { ThreeD = this.ThreeD, Columns = this.Columns, LeftText = this.LeftText, Scale = this.Scale };
    }
}
