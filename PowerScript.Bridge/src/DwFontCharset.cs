using DallaVo.Data;

namespace PowerScript.Bridge;

/// <summary>
/// The numbers in the comments are the stored values; members follow on from Default as 0, so
/// inserting a member shifts every value after it.
/// </summary>
public enum DwPrintPaperSize
{
    /// <summary>
    /// 	0 	Driverâ€™s paper size or, if unknown to the driver, the default size to use.
    /// </summary>
    Default,

    /// <summary>
    /// 	1 	Letter (8.5â€³ x 11â€³)
    /// </summary>
    Letter812x11in,

    /// <summary>
    /// 	2 	LetterSmall (8.5â€³ x 11â€³)
    /// </summary>
    LetterSmall812x11in,

    /// <summary>
    /// 	3 	Tabloid (11â€³ x 17â€³)
    /// </summary>
    Tabloid17x11in,

    /// <summary>
    /// 	4 	Ledger (17â€³ x 11â€³)
    /// </summary>
    Ledger17x11in,

    /// <summary>
    /// 	5 	Legal (8.5â€³ x 14â€³)
    /// </summary>
    Legal812x14in,

    /// <summary>
    /// 	6 	Statement (5.5â€³ x 8.5â€³)
    /// </summary>
    Statement512x812in,

    /// <summary>
    /// 	7 	Executive (7.25â€³ x 10.5â€³)
    /// </summary>
    Executive714x1012in,

    /// <summary>
    /// 	8 	A3 (297 mm x 420 mm)
    /// </summary>
    A3297x420mm,

    /// <summary>
    /// 	9 	A4 (210 mm x 297 mm)
    /// </summary>
    A4210x297mm,

    /// <summary>
    /// 	10 	A4 Small (210 mm x 297 mm)
    /// </summary>
    A4Small210x297mm,

    /// <summary>
    /// 	11 	A5 (148 mm x 210 mm)
    /// </summary>
    A5148x210mm,

    /// <summary>
    /// 	12 	B4 (250 mm x 354 mm)
    /// </summary>
    B4250x354mm,

    /// <summary>
    /// 	13 	B5 (182 mm x 257 mm)
    /// </summary>
    B5182x257mm,

    /// <summary>
    /// 	14 	Folio (8.5â€³ x 13â€³)
    /// </summary>
    Folio812x13in,

    /// <summary>
    /// 	15 	Quarto (215 mm x 275 mm)
    /// </summary>
    Quarto215x275mm,

    /// <summary>
    /// 	16 	10x14 (10â€³ x 14â€³)
    /// </summary>
    In10x14,

    /// <summary>
    /// 	17 	11x17 (11â€³ x 17â€³)
    /// </summary>
    In11x17,

    /// <summary>
    /// 	18 	Note (8.5â€³ x 11â€³)
    /// </summary>
    Note812x11in,

    /// <summary>
    /// 	19 	Envelope #9 (3.875â€³ x 8.875â€³)
    /// </summary>
    Envelope9378x878,

    /// <summary>
    /// 	20 	Envelope #10 (4.125â€³ x 9.5â€³)
    /// </summary>
    Envelope10418x912,

    /// <summary>
    /// 	21 	Envelope #11 (4.5â€³ x 10.375â€³)
    /// </summary>
    Envelope11412x1038,

    /// <summary>
    /// 	22 	Envelope #12 (4.75â€³ x 11â€³)
    /// </summary>
    Envelope124x111276,

    /// <summary>
    /// 	23 	Envelope #14 (5â€³ x 11.5â€³)
    /// </summary>
    Envelope145x1112,

    /// <summary>
    /// 	24 	C size sheet (17â€³ x 22â€³)
    /// </summary>
    Csizesheet,

    /// <summary>
    /// 	25 	D size sheet (22â€³ x 34â€³)
    /// </summary>
    Dsizesheet,

    /// <summary>
    /// 	26 	E size sheet (34â€³ x 44â€³)
    /// </summary>
    Esizesheet,

    /// <summary>
    /// 	27 	Envelope DL (110 mm x 220 mm)
    /// </summary>
    EnvelopeDL110x220mm,

    /// <summary>
    /// 	28 	Envelope C5 (162 mm x 229 mm)
    /// </summary>
    EnvelopeC5162x229mm,

    /// <summary>
    /// 	29 	Envelope C3 (324 mm x 458 mm)
    /// </summary>
    EnvelopeC3324x458mm,

    /// <summary>
    /// 	30 	Envelope C4 (229 mm x 324 mm)
    /// </summary>
    EnvelopeC4229x324mm,

    /// <summary>
    /// 	31 	Envelope C6 (114 mm x 162 mm)
    /// </summary>
    EnvelopeC6114x162mm,

    /// <summary>
    /// 	32 	Envelope C65 (114 mm x 229 mm)
    /// </summary>
    EnvelopeC65114x229mm,

    /// <summary>
    /// 	33 	Envelope B4 (250 mm x 353 mm)
    /// </summary>
    EnvelopeB4250x353mm,

    /// <summary>
    /// 	34 	Envelope B5 (176 mm x 250 mm)
    /// </summary>
    EnvelopeB5176x250mm,

    /// <summary>
    /// 	35 	Envelope B6 (176 mm x 125 mm)
    /// </summary>
    EnvelopeB6176x125mm,

    /// <summary>
    /// 	36 	Envelope (110 mm x 230 mm)
    /// </summary>
    Envelope110x230mm,

    /// <summary>
    /// 	37 	Envelope Monarch (3.875â€³ x 7.5â€³)
    /// </summary>
    EnvelopeMonarch3875x75in,

    /// <summary>
    /// 	38 	6Â¾ Envelope (3.625â€³ x 6.5â€³)
    /// </summary>
    In634Envelope358x612,

    /// <summary>
    /// 	39 	US Std Fanfold (14.875â€³ x 11â€³)
    /// </summary>
    USStdFanfold1478x11in,

    /// <summary>
    /// 	40 	German Std Fanfold (8.5â€³ x 12â€³)
    /// </summary>
    GermanStdFanfold812x12in,

    /// <summary>
    /// 	41 	German Legal Fanfold (8.5â€³ x 13â€³)
    /// </summary>
    GermanLegalFanfold812x13in,

    /// <summary>
    /// 	255 	A user-defined size, in 1/10 millimeter increments
    /// </summary>
    UserdefinedDw = 255,

    /// <summary>
    /// 	256 	A user-defined size, in 1/1000 mm increments
    /// </summary>
    UserdefinedMm = 256
}

/// <summary>
/// Values are implicit up to 11, so LargeCapacity is 11 and Cassette is forced to 14; 12 and 13 are
/// unused.
/// </summary>
public enum DwPrintPaperSource
{
    /// <summary>
    /// 0 Default (The paper source is defined by the current printer.)
    /// </summary>
    Default,

    /// <summary>
    /// 1 Upper tray on the printer
    /// </summary>
    Upper,

    /// <summary>
    /// 2 Lower tray on the printer
    /// </summary>
    Lower,

    /// <summary>
    /// 3 Middle tray on the printer
    /// </summary>
    Middle,

    /// <summary>
    /// 4 Manually fed tray on the printer
    /// </summary>
    Manual,

    /// <summary>
    /// 5 Paper source is envelopes
    /// </summary>
    Envelope,

    /// <summary>
    /// 6 Envelopes are manually fed
    /// </summary>
    EnvelopeManual,

    /// <summary>
    /// 7 Printer-defined value (The source is directly compatible with the Windows SetupString.)
    /// </summary>
    Auto,

    /// <summary>
    /// 8 Printer-defined value (Not a true tray.)
    /// </summary>
    Tractor,

    /// <summary>
    /// 9 Printer-defined value (Not yet supported.)
    /// </summary>
    Smallfmt,

    /// <summary>
    /// 10 Printer-defined value (Not yet supported)
    /// </summary>
    Largefmt,

    /// <summary>
    /// Printer-defined value (Not yet supported.)
    /// </summary>
    LargeCapacity,

    /// <summary>
    /// Paper source is cassette
    /// </summary>
    Cassette = 14,
}

/// <summary>
/// Which pages of a print range are printed.
/// </summary>
public enum DwPrintRangeIncludeType
{
    All,

    EvenPages,

    OddPages,
}

/// <summary>
/// How an object moves up when the space above it is empty.
/// </summary>
public enum DwSlideUpType
{
    No,

    AllAbove,

    DirectlyAbove,
}

/// <summary>
/// Vertical placement of a state icon.
/// </summary>
public enum DwStateIconAlignMode
{
    Middle,

    Top,

    Bottom,
}

/// <summary>
/// Token kinds produced when DataWindow syntax is scanned.
/// </summary>
public enum DwTokenType
{
    /// <summary>
    /// Unknown token type
    /// </summary>
    Unknow,

    /// <summary>
    /// Whitespace characters that are not in a string
    /// </summary>
    Whitespace,

    /// <summary>
    /// A character that doesn't fall into one of the other categories
    /// </summary>
    Character,

    /// <summary>
    /// A keyword
    /// </summary>
    Keyword,

    /// <summary>
    /// Operators, as defined in DataWindow Syntax Definition Language (DW-SDL)
    /// </summary>
    Operator,

    /// <summary>
    /// Any number including hexadecimals that are not in a string
    /// </summary>
    NumericLiteral,

    /// <summary>
    /// A literal string token - single or double quoted
    /// </summary>
    StringLiteral,

    /// <summary>
    /// NULL
    /// </summary>
    NullLiteral,

    /// <summary>
    /// Any identifier occuring in the source that identifies a variable or user defined name - never case sensitive.
    /// </summary>
    Identifier,
}

/// <summary>
/// Unit of measure for coordinates; the stored value is the position of the member, 0 to 3.
/// </summary>
public enum DwUnits
{
    /// <summary>
    /// PowerBuilder Units are a standard unit of measure in PowerBuilder painters.
    /// </summary>
    PowerBuilderUnits,

    /// <summary>
    /// Pixels are a standard physical unit that depends on the resolution of the printer and the screen.
    /// </summary>
    Pixels,

    /// <summary>
    /// Inches are thousandths of an inch.
    /// </summary>
    Inch1of1000,

    /// <summary>
    /// Centimeters are thousandths of a centimeter.
    /// </summary>
    Centimeter1of1000,
}

/// <summary>
/// Vertical text alignment; Top is the documented default even though Center has value 0.
/// </summary>
public enum DwVTextAlignType
{
    /// <summary>
    /// Text is centered vertically.
    /// </summary>
    Center,

    /// <summary>
    /// Text begins at the top of the band. This value is the default.
    /// </summary>
    Top,

    /// <summary>
    /// Text begins at the bottom of the band.
    /// </summary>
    Bottom,

    /// <summary>
    /// Text wraps vertically.
    /// </summary>
    Multiline,
}

/// <summary>
/// The methos use to do paging in a web DataWindow.
/// </summary>
public enum DwWebPagingMethod
{
    /// <summary>
    /// Indicates that paging is performed by posting the form to the server.
    /// </summary>
    PostBack,

    /// <summary>
    /// Indicates that the HTML for subsequent pages is loaded via a XmlHttp request.
    /// </summary>
    Callback,

    /// <summary>
    /// Indicates that all paging is performed client-side, by loading the data via XmlHttp request and then generating HTML for the page by applying XSLT transformations to the XML on the client.
    /// </summary>
    XMLClientSide,
}

/// <summary>
/// Which rows are measured to autosize a column's width.
/// </summary>
public enum DwWidthAutoSizeType
{
    None,

    WidestShown,

    WidestOnPage,

    WidestRetrieved,
}

/// <summary>
/// The values 0 to 2 come from member order, so keep the order as it is.
/// </summary>
public enum DwXmlMetaDataType
{
    /// <summary>
    /// Takes value 0
    /// </summary>
    XMLNone,

    /// <summary>
    /// Takes value 1
    /// </summary>
    XmlSchema,

    /// <summary>
    /// Takes the value 2
    /// </summary>
    XmlDtd,
}

/// <summary>
/// Internal is 0 and External is 1, again set by member order.
/// </summary>
public enum DwXmlSaveMetaDataType
{
    /// <summary>
    /// Takes value 0
    /// </summary>
    MetaDataInternal,

    /// <summary>
    /// Takes value 1
    /// </summary>
    MetaDataExternal,
}
