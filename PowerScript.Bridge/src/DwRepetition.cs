/*
 * Describes repetition with three expression-capable values (Mode, Count and Length), each able to
 * hold a constant or an expression handled by the expression manager.
 */
using DallaVo.Data;

namespace PowerScript.Bridge;

/// <summary>
/// Implementation of the <see cref="IDwRepetition"/> interface.
/// </summary>
internal class DwRepetition : DwElement<IDwRepetition>, IDwRepetition, IDwReadOnlyRepetition
{
    public DwRepetition(IDwExpressionManager exprManager) : base(exprManager)
    {
    }

    public IExpressionable<short> Mode { get; set; }

    public IExpressionable<short> Count { get; set; }

    public IExpressionable<int> Length { get; set; }

    IReadOnlyExpressionable<short> IDwReadOnlyRepetition.Mode => this.Mode;

    IReadOnlyExpressionable<short> IDwReadOnlyRepetition.Count => this.Count;

    IReadOnlyExpressionable<int> IDwReadOnlyRepetition.Length => this.Length;

    internal override IDwRepetition Clone(IDwExpressionManager exprManager)
    {
        // Each value must be assigned before Clone is called, because the constructor does not set
        // them and this line calls Clone on each one against the new manager.
        return new DwRepetition(exprManager) { Mode = this.Mode.Clone(exprManager), Count = this.Count.Clone(exprManager), Length = this.Length.Clone(exprManager) };
    }
}
