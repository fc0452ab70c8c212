/*
 * Holds a background's brush mode, colour, mode and transparency as expression-bound values, plus
 * a gradient object, and copies all of them to a new expression manager on Clone.
 */
namespace PowerScript.Bridge;

using DallaVo.Data;

internal class DwBackground : DwElement<IDwBackground>, IDwBackground
{
    /// <summary>
    /// Only the gradient is created here, using the manager stored by the base class; the four
    /// expression-bound properties stay null until assigned.
    /// </summary>
    public DwBackground(IDwExpressionManager exprManager) : base(exprManager)
    {
        Gradient = new DwGradient(ExprManager);
    }

    // expressionable

    public IExpressionable<DwBrushModeType> BrushMode { get; set; } = null!;
    public IExpressionable<int> Color { get; set; } = null!;
    public IExpressionable<short> Mode { get; set; } = null!;
    public IExpressionable<short> Transparency { get; set; } = null!;

    // objects

    public IDwGradient Gradient { get; set; }

    IReadOnlyExpressionable<DwBrushModeType> IDwReadOnlyBackground.BrushMode => BrushMode;
    IReadOnlyExpressionable<int> IDwReadOnlyBackground.Color => Color;
    IReadOnlyExpressionable<short> IDwReadOnlyBackground.Mode => Mode;
    IReadOnlyExpressionable<short> IDwReadOnlyBackground.Transparency => Transparency;
    IDwReadOnlyGradient IDwReadOnlyBackground.Gradient => Gradient;

    /// <summary>
    /// Each member is cloned against the new manager, and the cloned gradient replaces the one the
    /// constructor just made; an unset property makes this throw.
    /// </summary>
    internal override IDwBackground Clone(IDwExpressionManager exprManager) => new DwBackground(exprManager)
    {
        BrushMode = BrushMode.Clone(exprManager),
        Color = Color.Clone(exprManager),
        Mode = Mode.Clone(exprManager),
        Transparency = Transparency.Clone(exprManager),
        Gradient = Gradient.Clone(exprManager)
    };
}
