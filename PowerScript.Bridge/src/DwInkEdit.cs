/*
 * Holds settings for an ink edit control as plain flags, a string, an ink mode and two integers,
 * each readable without a setter through IDwReadOnlyInkEdit. Clone copies all twelve values into a
 * new element built on the given expression manager. Since nothing here is expression-capable and
 * Factoid is an immutable string, the copy shares nothing mutable with the source.
 */
using DallaVo.Data;

namespace PowerScript.Bridge;

internal class DwInkEdit : DwElement<IDwInkEdit>, IDwInkEdit {
    public DwInkEdit(IDwExpressionManager exprManager) : base(exprManager) {
    }

    public bool AutoSelect { get; set; }

    public bool DisplayOnly { get; set; }

    public string Factoid { get; set; }

    public bool FocusRectangle { get; set; }

    public bool HScrollbar { get; set; }

    public DwInkMode InkMode { get; set; }

    /// <summary>
    /// Limit and RecognitionTimer are plain ints with no range checks, so any value, including zero
    /// or a negative one, is stored as given.
    /// </summary>
    public int Limit { get; set; }

    public bool NilIsNull { get; set; }

    public int RecognitionTimer { get; set; }

    public bool Required { get; set; }

    public bool UseMouseForInput { get; set; }

    public bool VScrollbar { get; set; }

    bool IDwReadOnlyInkEdit.AutoSelect => AutoSelect;

    bool IDwReadOnlyInkEdit.DisplayOnly => DisplayOnly;

    string IDwReadOnlyInkEdit.Factoid => Factoid;

    bool IDwReadOnlyInkEdit.FocusRectangle => FocusRectangle;

    bool IDwReadOnlyInkEdit.HScrollbar => HScrollbar;

    DwInkMode IDwReadOnlyInkEdit.InkMode => InkMode;

    int IDwReadOnlyInkEdit.Limit => Limit;

    bool IDwReadOnlyInkEdit.NilIsNull => NilIsNull;

    int IDwReadOnlyInkEdit.RecognitionTimer => RecognitionTimer;

    bool IDwReadOnlyInkEdit.Required => Required;

    bool IDwReadOnlyInkEdit.UseMouseForInput => UseMouseForInput;

    bool IDwReadOnlyInkEdit.VScrollbar => VScrollbar;

    /// <inheritdoc />
    internal override IDwInkEdit Clone(IDwExpressionManager exprManager) => new DwInkEdit(exprManager) {
        AutoSelect = AutoSelect,
        DisplayOnly = DisplayOnly,
        Factoid = Factoid,
        FocusRectangle = FocusRectangle,
        HScrollbar = HScrollbar,
        InkMode = InkMode,
        Limit = Limit,
        NilIsNull = NilIsNull,
        RecognitionTimer = RecognitionTimer,
        Required = Required,
        UseMouseForInput = UseMouseForInput,
        VScrollbar = VScrollbar
    };
}
