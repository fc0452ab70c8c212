/*
 * Stores a single Print flag that the read-only interface reads directly, and Clone copies it into
 * a new, independent element tied to the given expression manager.
 */
using DallaVo.Data;

namespace PowerScript.Bridge;

/// <summary>
/// Implementation of the <see cref="IDwPdfXslfop"/> interface.
/// </summary>
internal class DwPdfXslfop : DwElement<IDwPdfXslfop>, IDwPdfXslfop, IDwReadOnlyPdfXslfop
{
    public DwPdfXslfop(IDwExpressionManager exprManager) : base(exprManager)
    {
    }

    public bool Print { get; set; }

    bool IDwReadOnlyPdfXslfop.Print => this.Print;

    internal override IDwPdfXslfop Clone(IDwExpressionManager exprManager)
    {
        return new DwPdfXslfop(exprManager) { Print = this.Print };
    }
}
