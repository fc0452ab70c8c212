/*
 * Holds four preview flags (Value, Background, Buttons and Outline), and the read-only view reads
 * the same fields.
 */
using DallaVo.Data;

namespace PowerScript.Bridge;

/// <summary>
/// Implmentation of the <see cref="IDwPrintPreview"/> interface.
/// </summary>
internal class DwPrintPreview : DwElement<IDwPrintPreview>, IDwPrintPreview, IDwReadOnlyPrintPreview
{
    public DwPrintPreview(IDwExpressionManager exprManager) : base(exprManager)
    {
    }

    public bool Value { get; set; }

    public bool Background { get; set; }

    public bool Buttons { get; set; }

    public bool Outline { get; set; }

    bool IDwReadOnlyPrintPreview.Value => this.Value;

    bool IDwReadOnlyPrintPreview.Background => this.Background;

    bool IDwReadOnlyPrintPreview.Buttons => this.Buttons;

    bool IDwReadOnlyPrintPreview.Outline => this.Outline;

    internal override IDwPrintPreview Clone(IDwExpressionManager exprManager)
    {
        // All four flags are copied, so the clone starts with the same preview state, but later
        // changes to either element do not reach the other.
        return new DwPrintPreview(exprManager)
        {
            Value = this.Value,
            Background = this.Background,
            Buttons = this.Buttons,
            Outline = this.Outline,
        };
    }
}
