/*
 * Holds help settings: a command and a file name, copied by value, and a nested type-id element
 * that Clone deep-copies onto the new expression manager.
 */
using DallaVo.Data;

namespace PowerScript.Bridge;

internal class DwHelp : DwElement<IDwHelp>, IDwHelp {
    public DwHelp(IDwExpressionManager exprManager) : base(exprManager) {
        // TypeId is built here, so a new element always starts with one. Clone overwrites it with
        // a clone of the source's.
        TypeId = new DwHelpTypeId(exprManager);
    }

    public DwHelpCommand Command { get; set; }

    public string File { get; set; }

    public IDwHelpTypeId TypeId { get; set; }

    DwHelpCommand IDwReadOnlyHelp.Command => Command;

    string IDwReadOnlyHelp.File => File;

    IDwReadOnlyHelpTypeId IDwReadOnlyHelp.TypeId => TypeId;

    /// <inheritdoc />
    internal override IDwHelp Clone(IDwExpressionManager exprManager) => new DwHelp(exprManager) {
        Command = Command,
        File = File,
        TypeId = TypeId.Clone(exprManager)
    };
}
