/*
 * Writable edit-mask settings, all held as plain values rather than IExpressionable, grouped as
 * the DDCal_ members, Mask, the spin settings and the flags.
 */
using DallaVo.Data;

using System.ComponentModel;

namespace PowerScript.Bridge;

/// <summary>
/// EditMask spesific attributes
/// </summary>
public interface IDwEditMask : IDwReadOnlyEditMask, IDw<IDwEditMask>, IDw
{
    new bool AutoSkip { get; set; }

    new bool CodeTable { get; set; }

    new bool DDCal_AlignRight { get; set; }

    /// <summary>
    /// The DDCal_ colors are plain ints, not IExpressionable like the colors in IDwFont or IDwPen.
    /// </summary>
    new int DDCal_BackColor { get; set; }

    new int DDCal_TextColor { get; set; }

    new int DDCal_TitleBackColor { get; set; }

    new int DDCal_TitleTextColor { get; set; }

    new int DDCal_TrailingTextColor { get; set; }

    new bool DDCalendar { get; set; }

    new bool FocusRectangle { get; set; }

    new string Mask { get; set; }

    new bool ReadOnly { get; set; }

    new bool Required { get; set; }

    new bool Spin { get; set; }

    /// <summary>
    /// SpinIncr is an int, while SpinRange is kept as one raw string.
    /// </summary>
    new int SpinIncr { get; set; }

    new string SpinRange { get; set; }

    new bool UseEllipsis { get; set; }

    new bool UseFormat { get; set; }
}
