/*
 * Pairs a colour and a hatch style, both expression-bound, and Clone copies each to a new
 * expression manager.
 */
namespace PowerScript.Bridge;

using DallaVo.Data;

internal class DwBrush : DwElement<IDwBrush>, IDwBrush
{
    public DwBrush(IDwExpressionManager exprManager) : base(exprManager)
    {
    }

    // expressionable

    public IExpressionable<int> Color { get; set; } = null!;
    public IExpressionable<DwBrushHatchType> Hatch { get; set; } = null!;

    IReadOnlyExpressionable<int> IDwReadOnlyBrush.Color => Color;
    IReadOnlyExpressionable<DwBrushHatchType> IDwReadOnlyBrush.Hatch => Hatch;

    /// <summary>
    /// Both properties must have been assigned first, since Clone calls Clone on each of them.
    /// </summary>
    internal override IDwBrush Clone(IDwExpressionManager exprManager) => new DwBrush(exprManager)
    {
        Color = Color.Clone(exprManager),
        Hatch = Hatch.Clone(exprManager)
    };
}
