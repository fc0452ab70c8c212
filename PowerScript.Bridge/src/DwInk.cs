/*
 * Holds ink drawing settings as plain values only: flags, colour, sizes, pen tip and transparency.
 * Because none of them is expression-capable, Clone is a field-by-field value copy, and the
 * expression manager it receives is used only to build the new element.
 */
using DallaVo.Data;

namespace PowerScript.Bridge;

internal class DwInk : DwElement<IDwInk>, IDwInk {
    public DwInk(IDwExpressionManager exprManager) : base(exprManager) {
    }

    public bool AntiAliased { get; set; }

    public int Color { get; set; }

    public int Height { get; set; }

    public bool IgnorePressure { get; set; }

    public DwInkPentip Pentip { get; set; }

    public short Transparency { get; set; }

    /// <summary>
    /// Width is a ushort while Height is an int, so Width cannot hold a negative value.
    /// </summary>
    public ushort Width { get; set; }

    bool IDwReadOnlyInk.AntiAliased => AntiAliased;

    int IDwReadOnlyInk.Color => Color;

    int IDwReadOnlyInk.Height => Height;

    bool IDwReadOnlyInk.IgnorePressure => IgnorePressure;

    DwInkPentip IDwReadOnlyInk.Pentip => Pentip;

    short IDwReadOnlyInk.Transparency => Transparency;

    ushort IDwReadOnlyInk.Width => Width;

    /// <inheritdoc />
    internal override IDwInk Clone(IDwExpressionManager exprManager) => new DwInk(exprManager) {
        AntiAliased = AntiAliased,
        Color = Color,
        Height = Height,
        IgnorePressure = IgnorePressure,
        Pentip = Pentip,
        Transparency = Transparency,
        Width = Width
    };
}
