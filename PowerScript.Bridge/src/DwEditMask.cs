/*
 * Stores edit mask settings, including the drop-down calendar colours and the spin options, as
 * plain values rather than expressions. A read-only interface reads the same properties, and Clone
 * makes an independent copy bound to a new manager.
 */
namespace PowerScript.Bridge;

using DallaVo.Data;

internal class DwEditMask : DwElement<IDwEditMask>, IDwEditMask
{
    public DwEditMask(IDwExpressionManager exprManager) : base(exprManager)
    {
    }

    // value

    public bool AutoSkip { get; set; }
    public bool CodeTable { get; set; }
    public bool DDCal_AlignRight { get; set; }
    /// <summary>
    /// The calendar colours are plain int values, stored and copied without any interpretation in
    /// this class.
    /// </summary>
    public int DDCal_BackColor { get; set; }
    public int DDCal_TextColor { get; set; }
    public int DDCal_TitleBackColor { get; set; }
    public int DDCal_TitleTextColor { get; set; }
    public int DDCal_TrailingTextColor { get; set; }
    public bool DDCalendar { get; set; }
    public bool FocusRectangle { get; set; }
    /// <summary>
    /// Mask and SpinRange start as null despite their non-null declaration and stay null until a
    /// caller sets them.
    /// </summary>
    public string Mask { get; set; } = null!;
    public bool ReadOnly { get; set; }
    public bool Required { get; set; }
    public bool Spin { get; set; }
    /// <summary>
    /// SpinIncr is a plain int with no range check in this class.
    /// </summary>
    public int SpinIncr { get; set; }
    public string SpinRange { get; set; } = null!;
    public bool UseEllipsis { get; set; }
    public bool UseFormat { get; set; }

    bool IDwReadOnlyEditMask.AutoSkip => AutoSkip;
    bool IDwReadOnlyEditMask.CodeTable => CodeTable;
    bool IDwReadOnlyEditMask.DDCal_AlignRight => DDCal_AlignRight;
    int IDwReadOnlyEditMask.DDCal_BackColor => DDCal_BackColor;
    int IDwReadOnlyEditMask.DDCal_TextColor => DDCal_TextColor;
    int IDwReadOnlyEditMask.DDCal_TitleBackColor => DDCal_TitleBackColor;
    int IDwReadOnlyEditMask.DDCal_TitleTextColor => DDCal_TitleTextColor;
    int IDwReadOnlyEditMask.DDCal_TrailingTextColor => DDCal_TrailingTextColor;
    bool IDwReadOnlyEditMask.DDCalendar => DDCalendar;
    bool IDwReadOnlyEditMask.FocusRectangle => FocusRectangle;
    string IDwReadOnlyEditMask.Mask => Mask;
    bool IDwReadOnlyEditMask.ReadOnly => ReadOnly;
    bool IDwReadOnlyEditMask.Required => Required;
    bool IDwReadOnlyEditMask.Spin => Spin;
    int IDwReadOnlyEditMask.SpinIncr => SpinIncr;
    string IDwReadOnlyEditMask.SpinRange => SpinRange;
    bool IDwReadOnlyEditMask.UseEllipsis => UseEllipsis;
    bool IDwReadOnlyEditMask.UseFormat => UseFormat;

    /// <summary>
    /// Every member is a value type or an immutable string, so assigning each one gives a clone
    /// that shares no mutable state with the original. The list must name each property; one left
    /// out would take its default of false, zero or null in the copy.
    /// </summary>
    internal override IDwEditMask Clone(IDwExpressionManager exprManager) => new DwEditMask(exprManager)
    {
        AutoSkip = AutoSkip,
        CodeTable = CodeTable,
        DDCal_AlignRight = DDCal_AlignRight,
        DDCal_BackColor = DDCal_BackColor,
        DDCal_TextColor = DDCal_TextColor,
        DDCal_TitleBackColor = DDCal_TitleBackColor,
        DDCal_TitleTextColor = DDCal_TitleTextColor,
        DDCal_TrailingTextColor = DDCal_TrailingTextColor,
        DDCalendar = DDCalendar,
        FocusRectangle = FocusRectangle,
        Mask = Mask,
        ReadOnly = ReadOnly,
        Required = Required,
        Spin = Spin,
        SpinIncr = SpinIncr,
        SpinRange = SpinRange,
        UseEllipsis = UseEllipsis,
        UseFormat = UseFormat
    };
}
