/*
 * Holds settings for an ink picture control as plain values: flags, a back colour, collection,
 * edit, eraser and size modes, and an unsigned eraser width and margins. Each one can be set
 * through IDwInkPic and read without a setter through IDwReadOnlyInkPic. Clone copies all twelve
 * values into a new element built on the given expression manager, so later edits to one element
 * do not reach the other.
 */
using DallaVo.Data;

namespace PowerScript.Bridge;

internal class DwInkPic : DwElement<IDwInkPic>, IDwInkPic {
    public DwInkPic(IDwExpressionManager exprManager) : base(exprManager) {
    }

    public bool AutoErase { get; set; }

    public int BackColor { get; set; }

    public DwInkCollectionMode CollectionMode { get; set; }

    public bool DynamicRendering { get; set; }

    public DwInkEditMode EditMode { get; set; }

    public DwInkEraserMode EraserMode { get; set; }

    /// <summary>
    /// EraserWidth, MarginX and MarginY are ushort, so they range from 0 to 65535 and cannot be
    /// negative. BackColor, by contrast, is a signed int.
    /// </summary>
    public ushort EraserWidth { get; set; }

    public bool HighContrastInk { get; set; }

    public bool InkEnabled { get; set; }

    public ushort MarginX { get; set; }

    public ushort MarginY { get; set; }

    public DwInkPictureSizeMode PictureSizeMode { get; set; }

    bool IDwReadOnlyInkPic.AutoErase => AutoErase;

    int IDwReadOnlyInkPic.BackColor => BackColor;

    DwInkCollectionMode IDwReadOnlyInkPic.CollectionMode => CollectionMode;

    bool IDwReadOnlyInkPic.DynamicRendering => DynamicRendering;

    DwInkEditMode IDwReadOnlyInkPic.EditMode => EditMode;

    DwInkEraserMode IDwReadOnlyInkPic.EraserMode => EraserMode;

    ushort IDwReadOnlyInkPic.EraserWidth => EraserWidth;

    bool IDwReadOnlyInkPic.HighContrastInk => HighContrastInk;

    bool IDwReadOnlyInkPic.InkEnabled => InkEnabled;

    ushort IDwReadOnlyInkPic.MarginX => MarginX;

    ushort IDwReadOnlyInkPic.MarginY => MarginY;

    DwInkPictureSizeMode IDwReadOnlyInkPic.PictureSizeMode => PictureSizeMode;

    /// <inheritdoc />
    internal override IDwInkPic Clone(IDwExpressionManager exprManager) => new DwInkPic(exprManager) {
        AutoErase = AutoErase,
        BackColor = BackColor,
        CollectionMode = CollectionMode,
        DynamicRendering = DynamicRendering,
        EditMode = EditMode,
        EraserMode = EraserMode,
        EraserWidth = EraserWidth,
        HighContrastInk = HighContrastInk,
        InkEnabled = InkEnabled,
        MarginX = MarginX,
        MarginY = MarginY,
        PictureSizeMode = PictureSizeMode
    };
}
