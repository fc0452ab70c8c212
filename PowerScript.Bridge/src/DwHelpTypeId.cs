/*
 * Holds help type-id settings as seven plain strings plus a nested retrieve element, exposed
 * through a settable interface and a read-only one that return the same values and object. Clone
 * copies the strings by reference, which is enough because strings are immutable. It deep-copies
 * the retrieve element onto the given expression manager, so the two copies no longer share it.
 */
using DallaVo.Data;

namespace PowerScript.Bridge;

internal class DwHelpTypeId : DwElement<IDwHelpTypeId>, IDwHelpTypeId {
    public DwHelpTypeId(IDwExpressionManager exprManager) : base(exprManager) {
        // Retrieve is created here, so every new element starts with one. Clone swaps in a clone
        // of the source's.
        Retrieve = new DwHelpRetrieve(exprManager);
    }

    public string Value { get; set; }

    public string ImportFile { get; set; }

    public IDwHelpRetrieve Retrieve { get; set; }

    public string SaveAs { get; set; }

    public string SetCrosstab { get; set; }

    public string SetFilter { get; set; }

    public string SetSort { get; set; }

    public string SetSortExpr { get; set; }

    string IDwReadOnlyHelpTypeId.Value => Value;

    string IDwReadOnlyHelpTypeId.ImportFile => ImportFile;

    IDwReadOnlyHelpRetrieve IDwReadOnlyHelpTypeId.Retrieve => Retrieve;

    string IDwReadOnlyHelpTypeId.SaveAs => SaveAs;

    string IDwReadOnlyHelpTypeId.SetCrosstab => SetCrosstab;

    string IDwReadOnlyHelpTypeId.SetFilter => SetFilter;

    string IDwReadOnlyHelpTypeId.SetSort => SetSort;

    string IDwReadOnlyHelpTypeId.SetSortExpr => SetSortExpr;

    /// <inheritdoc />
    internal override IDwHelpTypeId Clone(IDwExpressionManager exprManager) => new DwHelpTypeId(exprManager) {
        Value = Value,
        ImportFile = ImportFile,
        Retrieve = Retrieve.Clone(exprManager),
        SaveAs = SaveAs,
        SetCrosstab = SetCrosstab,
        SetFilter = SetFilter,
        SetSort = SetSort,
        SetSortExpr = SetSortExpr
    };
}
