/*
 * Holds two plain boolean settings with read-only views; Clone copies them field by field to an
 * instance bound to a new manager.
 */
namespace PowerScript.Bridge;

using DallaVo.Data;

internal class DwCriteria : DwElement<IDwCriteria>, IDwCriteria
{
    public DwCriteria(IDwExpressionManager exprManager) : base(exprManager)
    {
    }

    // value

    public bool Override_Edit { get; set; }
    public bool Required { get; set; }

    bool IDwReadOnlyCriteria.Override_Edit => Override_Edit;
    bool IDwReadOnlyCriteria.Required => Required;

    internal override IDwCriteria Clone(IDwExpressionManager exprManager) => new DwCriteria(exprManager)
    {
        Override_Edit = Override_Edit,
        Required = Required
    };
}
