/*
 * Writable InkEdit settings, all held as plain values. InkMode takes a DwInkMode, Limit and
 * RecognitionTimer are ints, and the rest are a string and flags.
 */
using DallaVo.Data;

namespace PowerScript.Bridge;

/// <summary>
/// InkEdit spesific attributes
/// </summary>
public interface IDwInkEdit : IDwReadOnlyInkEdit, IDw<IDwInkEdit>, IDw
{
    new bool AutoSelect { get; set; }

    new bool DisplayOnly { get; set; }

    new string Factoid { get; set; }

    new bool FocusRectangle { get; set; }

    new bool HScrollbar { get; set; }

    new DwInkMode InkMode { get; set; }

    new int Limit { get; set; }

    /// <summary>
    /// NilIsNull is the same plain flag that IDwDdlb carries under this name.
    /// </summary>
    new bool NilIsNull { get; set; }

    new int RecognitionTimer { get; set; }

    new bool Required { get; set; }

    new bool UseMouseForInput { get; set; }

    new bool VScrollbar { get; set; }
}
