/*
 * Holds one CustomPostScript flag that can be set directly and read through the read-only
 * interface, and Clone copies that flag into a new element bound to the supplied expression
 * manager.
 */
using DallaVo.Data;

namespace PowerScript.Bridge;

/// <summary>
/// Implementation of the  <see cref="IDwPdfDistill"/> interface.
/// </summary>
internal class DwPdfDistill : DwElement<IDwPdfDistill>, IDwPdfDistill, IDwReadOnlyPdfDistill
{
    public DwPdfDistill(IDwExpressionManager exprManager) : base(exprManager)
    {
    }

    public bool CustomPostScript { get; set; }

    bool IDwReadOnlyPdfDistill.CustomPostScript => this.CustomPostScript;

    internal override IDwPdfDistill Clone(IDwExpressionManager exprManager)
    {
        return new DwPdfDistill(exprManager) { CustomPostScript = this.CustomPostScript };
    }
}
