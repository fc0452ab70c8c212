/*
 * Holds a single Mouse flag with a read-only view over it, and Clone copies the flag into a new
 * element tied to the supplied manager.
 */
using DallaVo.Data;

namespace PowerScript.Bridge;

/// <summary>
/// Implementation of the <see cref="IDwSelected"/> object.
/// </summary>
internal class DwSelected : DwElement<IDwSelected>, IDwSelected, IDwReadOnlySelected
{
    public DwSelected(IDwExpressionManager exprManager) : base(exprManager)
    {
    }

    public bool Mouse { get; set; }

    bool IDwReadOnlySelected.Mouse => this.Mouse;


    internal override IDwSelected Clone(IDwExpressionManager exprManager)
    {
        return new DwSelected(exprManager) { Mouse = this.Mouse };
    }
}
