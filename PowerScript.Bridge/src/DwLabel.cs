/*
 * Holds label layout settings: a label's height and width as shorts, sheet and top-down flags, and
 * row and column counts with their spacing as ints. Clone copies each of these, and the Name
 * value, into a new element on the given expression manager.
 */
using DallaVo.Data;

namespace PowerScript.Bridge;

internal class DwLabel : DwElement<IDwLabel>, IDwLabel {
    public DwLabel(IDwExpressionManager exprManager) : base(exprManager) {
    }

    public short Height { get; set; }

    public bool Sheet { get; set; }

    public bool TopDown { get; set; }

    public short Width { get; set; }

    public int Columns { get; set; }

    public int ColumnsSpacing { get; set; }

    public int Rows { get; set; }

    public int RowsSpacing { get; set; }

    short IDwReadOnlyLabel.Height => Height;

    /// <summary>
    /// Name has no declaration in this class; it comes from the base type, and the read-only
    /// interface exposes it alongside the label's own settings.
    /// </summary>
    string IDwReadOnlyLabel.Name => Name;

    bool IDwReadOnlyLabel.Sheet => Sheet;

    bool IDwReadOnlyLabel.TopDown => TopDown;

    short IDwReadOnlyLabel.Width => Width;

    int IDwReadOnlyLabel.Columns => Columns;

    int IDwReadOnlyLabel.ColumnsSpacing => ColumnsSpacing;

    int IDwReadOnlyLabel.Rows => Rows;

    int IDwReadOnlyLabel.RowsSpacing => RowsSpacing;

    /// <inheritdoc />
    internal override IDwLabel Clone(IDwExpressionManager exprManager) => new DwLabel(exprManager) {
        Columns = Columns,
        ColumnsSpacing = ColumnsSpacing,
        Height = Height,
        Name = Name,
        Rows = Rows,
        RowsSpacing = RowsSpacing,
        Sheet = Sheet,
        TopDown = TopDown,
        Width = Width
    };
}
