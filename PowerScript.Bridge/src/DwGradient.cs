/*
 * Describes a gradient fill as expression-capable numeric settings plus a nested repetition
 * element. Its read-only interface hands out the same objects as the settable one. Clone makes a
 * deep copy on a given expression manager and clones the repetition as well.
 */
using DallaVo.Data;

namespace PowerScript.Bridge;

internal class DwGradient : DwElement<IDwGradient>, IDwGradient {
    public DwGradient(IDwExpressionManager exprManager) : base(exprManager) {
        // Repetition is the only member created up front, so it is non-null from construction,
        // while the six expression-capable settings stay null until set. Clone replaces this
        // default with a clone of the source's repetition.
        Repetition = new DwRepetition(ExprManager);
    }

    public IExpressionable<short> Angle { get; set; }

    public IExpressionable<int> Color { get; set; }

    public IExpressionable<short> Focus { get; set; }

    public IDwRepetition Repetition { get; set; }

    public IExpressionable<short> Scale { get; set; }

    public IExpressionable<short> Spread { get; set; }

    public IExpressionable<short> Transparency { get; set; }

    IReadOnlyExpressionable<short> IDwReadOnlyGradient.Angle => Angle;

    IReadOnlyExpressionable<int> IDwReadOnlyGradient.Color => Color;

    IReadOnlyExpressionable<short> IDwReadOnlyGradient.Focus => Focus;

    IDwReadOnlyRepetition IDwReadOnlyGradient.Repetition => Repetition;

    IReadOnlyExpressionable<short> IDwReadOnlyGradient.Scale => Scale;

    IReadOnlyExpressionable<short> IDwReadOnlyGradient.Spread => Spread;

    IReadOnlyExpressionable<short> IDwReadOnlyGradient.Transparency => Transparency;

    /// <inheritdoc />
    internal override IDwGradient Clone(IDwExpressionManager exprManager) => new DwGradient(exprManager) {
        Angle = Angle.Clone(exprManager),
        Color = Color.Clone(exprManager),
        Focus = Focus.Clone(exprManager),
        Repetition = Repetition.Clone(exprManager),
        Scale = Scale.Clone(exprManager),
        Spread = Spread.Clone(exprManager),
        Transparency = Transparency.Clone(exprManager)
    };
}
