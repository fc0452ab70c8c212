/*
 * Holds two plain strings behind a settable and a read-only interface. Clone copies both
 * references, which is a full copy because strings are immutable, and uses the expression manager
 * only to build the new element.
 */
using DallaVo.Data;

namespace PowerScript.Bridge;

internal class DwHelpRetrieve : DwElement<IDwHelpRetrieve>, IDwHelpRetrieve {
    public DwHelpRetrieve(IDwExpressionManager exprManager) : base(exprManager) {
    }

    public string Argument { get; set; }

    public string Criteria { get; set; }

    string IDwReadOnlyHelpRetrieve.Argument => Argument;

    string IDwReadOnlyHelpRetrieve.Criteria => Criteria;

    /// <inheritdoc />
    internal override IDwHelpRetrieve Clone(IDwExpressionManager exprManager) => new DwHelpRetrieve(exprManager) {
        Argument = Argument,
        Criteria = Criteria
    };
}
