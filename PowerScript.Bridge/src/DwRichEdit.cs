/*
 * Holds settings for a rich edit field: six flags and a short Limit. Each setting can be set
 * directly or read through a read-only view that reads the same field.
 */
using DallaVo.Data;

namespace PowerScript.Bridge;

/// <summary>
/// Implementation of the <see cref="IDwRichEdit"/> interface.
/// </summary>
internal class DwRichEdit : DwElement<IDwRichEdit>, IDwRichEdit, IDwReadOnlyRichEdit
{
    public DwRichEdit(IDwExpressionManager exprManager) : base(exprManager)
    {
    }

    public bool AutoSelect { get; set; }

    public bool DisplayOnly { get; set; }

    public bool FocusRectangle { get; set; }
    /// <summary>
    /// Limit is a short, so only values from -32768 to 32767 fit, and nothing in this class checks
    /// its sign or range.
    /// </summary>
    public short Limit { get; set; }

    public bool NilIsNull { get; set; }

    public bool Required { get; set; }

    public bool VScrollBar { get; set; }

    bool IDwReadOnlyRichEdit.AutoSelect => this.AutoSelect;

    bool IDwReadOnlyRichEdit.DisplayOnly => this.DisplayOnly;

    bool IDwReadOnlyRichEdit.FocusRectangle => this.FocusRectangle;

    short IDwReadOnlyRichEdit.Limit => this.Limit;

    bool IDwReadOnlyRichEdit.NilIsNull => this.NilIsNull;

    bool IDwReadOnlyRichEdit.Required => this.Required;

    bool IDwReadOnlyRichEdit.VScrollBar => this.VScrollBar;

    internal override IDwRichEdit Clone(IDwExpressionManager exprManager)
    {
        // Every member is a value type, so the clone gets an independent copy of all seven
        // settings.
        return new DwRichEdit(exprManager)
        {
            AutoSelect = this.AutoSelect,
            DisplayOnly = this.DisplayOnly,
            FocusRectangle = this.FocusRectangle,
            Limit = this.Limit,
            NilIsNull = this.NilIsNull,
            Required = this.Required,
            VScrollBar = this.VScrollBar,
        };
    }
}
