/*
 * Holds a single Resize flag that can be set directly or read through a read-only view. Clone
 * copies it into a new element bound to the given expression manager.
 */
using DallaVo.Data;

namespace PowerScript.Bridge;

/// <summary>
/// Implementation of the <see cref="IDwRowProperty"/> interface.
/// </summary>
internal class DwRowProperty : DwElement<IDwRowProperty>, IDwRowProperty, IDwReadOnlyRowProperty
{
    public DwRowProperty(IDwExpressionManager exprManager) : base(exprManager)
    {
    }

    public bool Resize { get; set; }

    bool IDwReadOnlyRowProperty.Resize => this.Resize;

    internal override IDwRowProperty Clone(IDwExpressionManager exprManager)
    {
        return new DwRowProperty(exprManager) { Resize = this.Resize };
    }
}
