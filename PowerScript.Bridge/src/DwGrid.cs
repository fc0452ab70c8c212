/*
 * Holds two plain grid options, which Clone copies by value. No expressions are involved, so the
 * expression manager is only handed on to the base element.
 */
using DallaVo.Data;

namespace PowerScript.Bridge;

internal class DwGrid : DwElement<IDwGrid>, IDwGrid {
    public DwGrid(IDwExpressionManager exprManager) : base(exprManager) {
    }

    /// <summary>
    /// ColumnMove starts true, whereas Lines starts at the default value of its enum.
    /// </summary>
    public bool ColumnMove { get; set; } = true;

    public DwGridLineType Lines { get; set; }

    bool IDwReadOnlyGrid.ColumnMove => ColumnMove;

    DwGridLineType IDwReadOnlyGrid.Lines => Lines;

    /// <inheritdoc />
    internal override IDwGrid Clone(IDwExpressionManager exprManager) => new DwGrid(exprManager) {
        ColumnMove = ColumnMove,
        Lines = Lines
    };
}
