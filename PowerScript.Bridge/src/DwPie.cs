/*
 * Wraps one display-attribute element, which the constructor creates, and Clone deep-copies it
 * with the new manager so the copy's attributes can change independently.
 */
using DallaVo.Data;

namespace PowerScript.Bridge;

/// <summary>
/// Implementation of the <see cref="IDwPie"/> interface.
/// </summary>
internal class DwPie : DwElement<IDwPie>, IDwPie, IDwReadOnlyPie
{
    public DwPie(IDwExpressionManager exprManager) : base(exprManager)
    {
        this.DispAttr = new DwDispAttr(exprManager);
    }

    public IDwDispAttr DispAttr { get; set; }

    IDwReadOnlyDispAttr IDwReadOnlyPie.DispAttr => this.DispAttr;

    internal override IDwPie Clone(IDwExpressionManager exprManager)
    {
        return new DwPie(exprManager) { DispAttr = this.DispAttr.Clone(exprManager) };
    }
}
