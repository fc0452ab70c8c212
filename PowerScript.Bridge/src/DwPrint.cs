/*
 * Gathers print settings: flags, column layout, custom page size, document and printer names,
 * orientation, and four nested elements for margins, page range, paper and preview. The
 * constructor builds the nested elements, so each is non-null on a new instance. The read-only
 * interface exposes those same objects typed as their read-only views. Clone copies scalars and
 * strings directly and clones each nested element against the target manager, so the result shares
 * no mutable child with the source.
 */
using DallaVo.Data;

namespace PowerScript.Bridge;

/// <summary>
/// Implementation of the <see cref="IDwPrint"/> interface.
/// </summary>
internal class DwPrint : DwElement<IDwPrint>, IDwPrint, IDwReadOnlyPrint
{
    public DwPrint(IDwExpressionManager exprManager) : base(exprManager)
    {
        // The nested elements take ExprManager from the base class rather than the parameter. The
        // base constructor runs before this body, so whatever it stores is already in place here.
        this.Margin = new DwPrintMargin(this.ExprManager);
        this.Page = new DwPrintPage(this.ExprManager);
        this.Paper = new DwPrintPaper(this.ExprManager);
        this.Preview = new DwPrintPreview(this.ExprManager);
    }

    public bool Background { get; set; }

    public bool Buttons { get; set; }

    public bool CanUseDefaultPrinter { get; set; }

    public bool ClipText { get; set; }

    public bool Collate { get; set; }

    public int Columns { get; set; }

    public int ColumnsWidth { get; set; }

    public string DocumentName { get; set; }

    public IDwPrintMargin Margin { get; set; }

    public DwPrintOrientation Orientation { get; set; }

    public bool OverridePrintJob { get; set; }

    public IDwPrintPage Page { get; set; }

    public IDwPrintPaper Paper { get; set; }

    public IDwPrintPreview Preview { get; set; }

    public string PrinterName { get; set; }

    public bool Prompt { get; set; }

    public int CustomPageLength { get; set; }

    public int CustomPageWidth { get; set; }

    bool IDwReadOnlyPrint.Background => this.Background;

    bool IDwReadOnlyPrint.Buttons => this.Buttons;

    bool IDwReadOnlyPrint.CanUseDefaultPrinter => this.CanUseDefaultPrinter;

    bool IDwReadOnlyPrint.ClipText => this.ClipText;

    bool IDwReadOnlyPrint.Collate => this.Collate;

    string IDwReadOnlyPrint.DocumentName => this.DocumentName;

    /// <summary>
    /// Margin, Page, Paper and Preview return the live child objects, so a holder of the read-only
    /// view sees later edits made through the writable interface.
    /// </summary>
    IDwReadOnlyPrintMargin IDwReadOnlyPrint.Margin => this.Margin;

    DwPrintOrientation IDwReadOnlyPrint.Orientation => this.Orientation;

    bool IDwReadOnlyPrint.OverridePrintJob => this.OverridePrintJob;

    IDwReadOnlyPrintPage IDwReadOnlyPrint.Page => this.Page;

    IDwReadOnlyPrintPaper IDwReadOnlyPrint.Paper => this.Paper;

    IDwReadOnlyPrintPreview IDwReadOnlyPrint.Preview => this.Preview;

    string IDwReadOnlyPrint.PrinterName => this.PrinterName;

    bool IDwReadOnlyPrint.Prompt => this.Prompt;

    int IDwReadOnlyPrint.CustomPageLength => this.CustomPageLength;

    int IDwReadOnlyPrint.CustomPageWidth => this.CustomPageWidth;

    internal override IDwPrint Clone(IDwExpressionManager exprManager)
    {
        // Nested elements are cloned with exprManager rather than this instance's manager, so the
        // copy and all its children belong to the target manager.
        return new DwPrint(exprManager)
        {
            Background = this.Background,
            Buttons = this.Buttons,
            CanUseDefaultPrinter = this.CanUseDefaultPrinter,
            ClipText = this.ClipText,
            Collate = this.Collate,
            Columns = this.Columns,
            ColumnsWidth = this.ColumnsWidth,
            CustomPageLength = this.CustomPageLength,
            CustomPageWidth = this.CustomPageWidth,
            DocumentName = this.DocumentName,
            Margin = this.Margin.Clone(exprManager),
            Orientation = this.Orientation,
            OverridePrintJob = this.OverridePrintJob,
            Page = this.Page.Clone(exprManager),
            Paper = this.Paper.Clone(exprManager),
            Preview = this.Preview.Clone(exprManager),
            PrinterName = this.PrinterName,
            Prompt = this.Prompt,
        };
    }
}
