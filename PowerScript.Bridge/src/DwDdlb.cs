/*
 * Holds drop-down list box settings as plain values, exposes them through a read-only interface
 * and copies them in Clone.
 */
namespace PowerScript.Bridge;

using DallaVo.Data;

internal class DwDdlb : DwElement<IDwDdlb>, IDwDdlb
{
    public DwDdlb(IDwExpressionManager exprManager) : base(exprManager)
    {
    }

    // value

    public bool AllowEdit { get; set; }
    public bool AutoHScroll { get; set; }
    public DwFontCase Case { get; set; }
    /// <summary>
    /// Limit is a 16-bit short, so a value above 32767 cannot be stored in it.
    /// </summary>
    public short Limit { get; set; }
    public bool NilIsNull { get; set; }
    public bool Required { get; set; }
    public bool ShowList { get; set; }
    public bool Sorted { get; set; }
    public bool UseAsBorder { get; set; }
    public bool VScrollBar { get; set; }

    bool IDwReadOnlyDdlb.AllowEdit => AllowEdit;
    bool IDwReadOnlyDdlb.AutoHScroll => AutoHScroll;
    DwFontCase IDwReadOnlyDdlb.Case => Case;
    short IDwReadOnlyDdlb.Limit => Limit;
    bool IDwReadOnlyDdlb.NilIsNull => NilIsNull;
    bool IDwReadOnlyDdlb.Required => Required;
    bool IDwReadOnlyDdlb.ShowList => ShowList;
    bool IDwReadOnlyDdlb.Sorted => Sorted;
    bool IDwReadOnlyDdlb.UseAsBorder => UseAsBorder;
    bool IDwReadOnlyDdlb.VScrollBar => VScrollBar;

    /// <summary>
    /// Every member is a value type, so assignment copies it. A property added to the class must
    /// also be listed here, or the clone gets that property's default value.
    /// </summary>
    internal override IDwDdlb Clone(IDwExpressionManager exprManager) => new DwDdlb(exprManager)
    {
        AllowEdit = AllowEdit,
        AutoHScroll = AutoHScroll,
        Case = Case,
        Limit = Limit,
        NilIsNull = NilIsNull,
        Required = Required,
        ShowList = ShowList,
        Sorted = Sorted,
        UseAsBorder = UseAsBorder,
        VScrollBar = VScrollBar
    };
}
