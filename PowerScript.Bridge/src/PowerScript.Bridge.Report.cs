/*
 * Public enums that give fixed integer codes to report and graph settings: alignment, axes, bands,
 * borders, brushes, fonts, graph types, grid lines, ink input, legends, line styles and picture
 * layout. Warning CS1591 is disabled for these undocumented public members and restored at the
 * end.
 */
#pragma warning disable CS1591

namespace PowerScript.Bridge;

public enum DwAlignmentType
{
    Left = 0,
    Right = 1,
    Center = 2,
    Justified = 3,
}

public enum DwAxisDropLinesType
{
    None = 0,
    Solid = 1,
    Dash = 2,
    Dot = 3,
    DashDot = 4,
    DashDotDot = 5,
}

public enum DwAxisRoundToUnits
{
    Default = 0,
    Years = 1,
    Months = 2,
    Days = 3,
    Hours = 4,
    Minutes = 5,
    Seconds = 6,
    Microseconds = 7,
}

/// <summary>
/// Codes start at 1, so the default value 0 of an unset field matches no named member. The same
/// holds for DwAxisScaleValueType, DwAxisTickType, DwGraphType and DwInkPictureSizeMode.
/// </summary>
public enum DwAxisScaleType
{
    Scale_Linear = 1,
    Scale_Log10 = 2,
    Scale_Loge = 3,
}

public enum DwAxisScaleValueType
{
    Scale_Actual = 1,
    Scale_Cumulative = 2,
    Scale_Percentage = 3,
    Scale_CumPercent = 4,
}

public enum DwAxisSortType
{
    Unsorted = 0,
    Ascending = 1,
    Descending = 2,
}

public enum DwAxisTickType
{
    None = 1,
    Inside = 2,
    Outside = 3,
    Straddle = 4,
}

public enum DwBandType
{
    Header = 0,
    Detail = 1,
    Summary = 2,
    Footer = 3,
    Trailer = 4,
    Foreground = 5,
    Background = 6,
}

public enum DwBorderType
{
    None = 0,
    Shadow = 1,
    Rectangle = 2,
    Resize = 3,
    Line = 4,
    Lowered3D = 5,
    Raised3D = 6,
}

public enum DwBrushHatchType
{
    Horizontal = 0,
    Bdiagonal = 1,
    Vertical = 2,
    Cross = 3,
    Fdiagonal = 4,
    DiagCross = 5,
    Solid = 6,
    Transparent = 7,
    Background = 8,
}

public enum DwBrushModeType
{
    Solid = 0,
    HorizontalGradient = 1,
    VerticalGradient = 2,
    AngleGradient = 3,
    ScaledAngleGradient = 4,
    RadialGradient = 5,
    Picture = 6,
}

/// <summary>
/// Codes are not consecutive: after 0 to 2 they jump to 128 and 255, so these values cannot be
/// treated as an index range.
/// </summary>
public enum DwFontCharSetType
{
    ANSI = 0,
    DefaultForSpecified = 1,
    Symbol = 2,
    ShiftJIS = 128,
    OEM = 255,
}

public enum DwFontFamilyType
{
    AnyFont = 0,
    Roman = 1,
    Swiss = 2,
    Modern = 3,
    Script = 4,
    Decorative = 5,
}

public enum DwFontPitchType
{
    DefaultForSystem = 0,
    Fixed = 1,
    Variable = 2,
}

/// <summary>
/// Types run from 1 to 17. The three-dimensional Area3D, Line3D and Pie3D come after Scatter rather
/// than next to their flat forms.
/// </summary>
public enum DwGraphType
{
    Area = 1,
    Bar = 2,
    Bar3D = 3,
    Bar3DObj = 4,
    BarStacked = 5,
    BarStacked3DObj = 6,
    Col = 7,
    Col3D = 8,
    Col3DObj = 9,
    ColStacked = 10,
    ColStacked3DObj = 11,
    Line = 12,
    Pie = 13,
    Scatter = 14,
    Area3D = 15,
    Line3D = 16,
    Pie3D = 17,
}

public enum DwGridLineType
{
    On = 0,
    Off = 1,
    DisplayOnly = 2,
    PrintOnly = 3,
}

/// <summary>
/// Center is 0 here, while 0 is Left in DwAlignmentType, so casting one enum's integer to the other
/// changes the alignment.
/// </summary>
public enum DwHTextAlignType
{
    Center = 0,
    Left = 1,
    Right = 2,
}

public enum DwInkCollectionMode
{
    InkOnly = 0,
    GestureOnly = 1,
    InkAndGesture = 2,
}

public enum DwInkEditMode
{
    InkMode = 0,
    DeleteMode = 1,
    SelectMode = 2,
}

public enum DwInkEraserMode
{
    StrokeErase = 0,
    PointErase = 1,
}

public enum DwInkMode
{
    InkDisabled = 0,
    CollectInkOnly = 1,
    CollectInkAndGestures = 2,
}

public enum DwInkPentip
{
    Ball = 0,
    Rectangle = 1,
}

public enum DwInkPictureSizeMode
{
    CenterImage = 1,
    Normal = 2,
    Stretch = 3,
}

public enum DwLegendLocationType
{
    None = 0,
    Left = 1,
    Right = 2,
    Top = 3,
    Bottom = 4,
}

public enum DwLineStyle
{
    Solid = 0,
    Dash = 1,
    Dotted = 2,
    DashDot = 3,
    DashDotDot = 4,
    /// <summary>
    /// Null is a named line style with code 5, not a C# null.
    /// </summary>
    Null = 5,
}

public enum DwPictureModel
{
    OriginalSize = 0,
    FitToWidth = 1,
    FitToHeight = 2,
    PreserveAspectRatioMaxToRect = 3,
    StretchToFit = 4,
    Tile = 5,
    FlipX = 6,
    FlipY = 7,
    FlipXY = 8,
}

#pragma warning restore CS1591
