using DallaVo.Data;

namespace PowerScript.Bridge;

/// <summary>
/// Dropdown list box spesific attributes
/// </summary>
public interface IDwDdlb : IDwReadOnlyDdlb, IDw<IDwDdlb>, IDw
{
    /// <summary>
    /// AllowEdit (Editable=Yes) makes a dropdownlistbox editable.<br />
    /// The value of AllowEdit is 'no' or 'yes'. The default is 'no'.
    /// </summary>
    new bool AllowEdit { get; set; }

    /// <summary>
    /// AutoHScroll determines whether text automatically scrolls to the<br />
    /// next line when it reaches the right border of the list box.<br />
    /// The value is 'no' or 'yes'. The default is 'no'.<br />
    /// If your list box has the UseAsBorder attribute set to 'yes',<br />
    /// and AutoHScroll is set to 'yes', the third 3D line will not apear
    /// </summary>
    new bool AutoHScroll { get; set; }

    /// <summary>
    /// Case change the case of text that the user types in the list box.<br />
    /// The value of Case is None, Upper, or Lower. The default is None.
    /// </summary>
    new DwFontCase Case { get; set; }

    /// <summary>
    /// Limit is the maximum number of characters the user can type into the list box.<br />
    /// If the value is 0, there is no limit to the number of characters the user can type.<br />
    /// The default is 0.
    /// </summary>
    new short Limit { get; set; }

    /// <summary>
    /// Specifies whether PowerBuilder converts a number with a value of 0 (zero)<br />
    /// in this column to null.
    /// </summary>
    new bool NilIsNull { get; set; }

    /// <summary>
    /// Required determines whether an empty string is a valid response in a list box.<br />
    /// The value of Required is 'no' or 'yes'. The default is 'no'.
    /// </summary>
    new bool Required { get; set; }

    /// <summary>
    /// ShowList determines whether the user can see the list when they open the list box.<br />
    /// The value is 'no' or 'yes'. The default is 'no'.
    /// </summary>
    new bool ShowList { get; set; }

    /// <summary>
    /// Sorted determines whether each new character in the text box is checked against<br />
    /// the items in the list and positions the cursor on the item with the best match.<br />
    /// The value is 'no' or 'yes'. The default is 'no'.
    /// </summary>
    new bool Sorted { get; set; }

    /// <summary>
    /// UseAsBorder determines whether the bottom 3D line is displayed when a user clicks<br />
    /// the drop-down arrow. On Microsoft Windows 95, Windows NT, Windows 3.1 and Macintosh,<br />
    /// the value is 'no' or 'yes'. The default is 'no'.
    /// </summary>
    new bool UseAsBorder { get; set; }

    /// <summary>
    /// VScrollBar determines whether the list box includes a vertical scroll bar.<br />
    /// The value of VScroll is 'no' or 'yes'. The default is 'no'.
    /// </summary>
    new bool VScrollBar { get; set; }
}
