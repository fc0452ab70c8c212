/*
 * Public enums that give fixed integer codes to help commands, OLE link, activation, content and
 * display options, accessibility roles, PDF export settings and print orientation. Warning CS1591,
 * which reports missing XML comments on public members, is disabled for these declarations and
 * restored at the end.
 */
#pragma warning disable CS1591

namespace PowerScript.Bridge;

public enum DwHelpCommand
{
    Index = 0,
    TopicID = 1,
    SearchKeyword = 2,
}

public enum DwOleLinkUpdateType
{
    LinkUpdateAutomatic = 0,
    LinkUpdateManual = 1,
}

public enum DwOleActivationType
{
    ActivateMethod = 0,
    DoubleClicking = 1,
    ContainerGetFocus = 2,
}

public enum DwOleContentType
{
    Embedded = 0,
    Linked = 1,
    Any = 2,
}

public enum DwOleDisplayType
{
    Icon = 0,
    Content = 1,
}

/// <summary>
/// Roles are numbered 0 to 64 without gaps, so any integer in that range maps to a named role.
/// Other integers can still be cast to this type but have no name.
/// </summary>
public enum DwAccessibleRole
{
    DefaultRole = 0,
    TitleBarRole = 1,
    MenuBarRole = 2,
    ScrollBarRole = 3,
    GripRole = 4,
    SoundRole = 5,
    CursorRole = 6,
    CaretRole = 7,
    AlertRole = 8,
    WindowRole = 9,
    ClientRole = 10,
    MenuPopupRole = 11,
    MenuItemRole = 12,
    ToolTipRole = 13,
    ApplicationRole = 14,
    DocumentRole = 15,
    PaneRole = 16,
    ChartRole = 17,
    DialogRole = 18,
    BorderRole = 19,
    GroupingRole = 20,
    SeparatorRole = 21,
    ToolBarRole = 22,
    StatusBarRole = 23,
    TableRole = 24,
    ColumnHeaderRole = 25,
    RowHeaderRole = 26,
    ColumnRole = 27,
    RowRole = 28,
    CellRole = 29,
    LinkRole = 30,
    HelpBalloonRole = 31,
    CharacterRole = 32,
    ListRole = 33,
    ListItemRole = 34,
    OutlineRole = 35,
    OutlineItemRole = 36,
    PageTabRole = 37,
    PropertyPageRole = 38,
    IndicatorRole = 39,
    GraphicRole = 40,
    StaticTextRole = 41,
    TextRole = 42,
    PushButtonRole = 43,
    CheckButtonRole = 44,
    RadioButtonRole = 45,
    ComboBoxRole = 46,
    DropListRole = 47,
    ProgressBarRole = 48,
    DialRole = 49,
    HotkeyFieldRole = 50,
    SliderRole = 51,
    SpinButtonRole = 52,
    DiagramRole = 53,
    AnimationRole = 54,
    EquationRole = 55,
    ButtonDropDownRole = 56,
    ButtonMenuRole = 57,
    ButtonDropDownGridRole = 58,
    WhiteSpaceRole = 59,
    PageTabListRole = 60,
    ClockRole = 61,
    SplitButtonRole = 62,
    IPAddressRole = 63,
    OutlineButtonRole = 64,
}

/// <summary>
/// None is 0, which is the value a field of this type holds before it is set.
/// </summary>
public enum DwPdfStandard
{
    None = 0,
    PdfA1a = 1,
    PdfA1b = 2,
    PdfA3a = 3,
    PdfA3b = 4,
    PdfA3u = 5,
}

public enum DwPdfImageFormat
{
    BMP = 0,
    JPG = 1,
    PNG = 2,
    GIF = 3,
}

/// <summary>
/// This enum shares codes 1 and 2 with DwPrintOrientation, but 0 is PrintSpecification here and
/// Default there.
/// </summary>
public enum DwPdfOrientation
{
    PrintSpecification = 0,
    Landscape = 1,
    Portrait = 2,
}

/// <summary>
/// Default is 0, and the paper sizes follow as 1 to 6.
/// </summary>
public enum DwPdfSize
{
    Default = 0,
    A1 = 1,
    A2 = 2,
    A3 = 3,
    A4 = 4,
    Letter8 = 5,
    Legal8 = 6,
}

public enum DwPdfMethod
{
    Distill = 0,
    XSLFOP = 1,
    NativePDF = 2,
}

public enum DwPrintOrientation
{
    Default = 0,
    Landscape = 1,
    Portrait = 2,
}

#pragma warning restore CS1591
