/*
 * Holds display and editing options for rich text: two integer colors and fifteen flags. The flags
 * cover visibility of control characters, returns, spaces, tabs, input fields and their names,
 * plus bars, menus, word wrap and read-only modes. Every option is a plain value with an explicit
 * read-only member that reads the same field, so the read-only view always shows current state.
 * Clone copies all seventeen options one by one into a new element bound to the supplied manager.
 */
using DallaVo.Data;

namespace PowerScript.Bridge;

/// <summary>
/// Implementation of the <see cref="IDwRichText"/> interface.
/// </summary>
internal class DwRichText : DwElement<IDwRichText>, IDwRichText, IDwReadOnlyRichText
{
    public DwRichText(IDwExpressionManager exprManager) : base(exprManager)
    {
    }

    /// <summary>
    /// Colors are kept as plain ints with no encoding applied here, so whatever value is set is
    /// stored and cloned as is.
    /// </summary>
    public int BackColor { get; set; }

    public bool ControlCharsVisible { get; set; }

    public bool DisplayOnly { get; set; }

    public bool HeaderFooter { get; set; }

    public int InputFieldBackColor { get; set; }

    public bool InputFieldNamesVisible { get; set; }

    public bool InputFieldVisible { get; set; }

    public bool PictureFrame { get; set; }

    public bool PopMenu { get; set; }

    /// <summary>
    /// ReadOnly and DisplayOnly are separate fields with no link between them, so setting one
    /// leaves the other unchanged.
    /// </summary>
    public bool ReadOnly { get; set; }

    public bool ReturnsVisible { get; set; }

    public bool RulerBar { get; set; }

    public bool SpacesVisible { get; set; }

    public bool TabBar { get; set; }

    public bool TabsVisible { get; set; }

    public bool ToolBar { get; set; }

    public bool WordWrap { get; set; }

    int IDwReadOnlyRichText.BackColor => this.BackColor;

    bool IDwReadOnlyRichText.ControlCharsVisible => this.ControlCharsVisible;

    bool IDwReadOnlyRichText.DisplayOnly => this.DisplayOnly;

    bool IDwReadOnlyRichText.HeaderFooter => this.HeaderFooter;

    int IDwReadOnlyRichText.InputFieldBackColor => this.InputFieldBackColor;

    bool IDwReadOnlyRichText.InputFieldNamesVisible => this.InputFieldNamesVisible;

    bool IDwReadOnlyRichText.InputFieldVisible => this.InputFieldVisible;

    bool IDwReadOnlyRichText.PictureFrame => this.PictureFrame;

    bool IDwReadOnlyRichText.PopMenu => this.PopMenu;

    bool IDwReadOnlyRichText.ReadOnly => this.ReadOnly;

    bool IDwReadOnlyRichText.ReturnsVisible => this.ReturnsVisible;

    bool IDwReadOnlyRichText.RulerBar => this.RulerBar;

    bool IDwReadOnlyRichText.SpacesVisible => this.SpacesVisible;

    bool IDwReadOnlyRichText.TabBar => this.TabBar;

    bool IDwReadOnlyRichText.TabsVisible => this.TabsVisible;

    bool IDwReadOnlyRichText.ToolBar => this.ToolBar;

    bool IDwReadOnlyRichText.WordWrap => this.WordWrap;

    internal override IDwRichText Clone(IDwExpressionManager exprManager)
    {
        // Adding an option means updating three places: the property, its read-only member and
        // this initializer. If the initializer is skipped, the clone silently falls back to the
        // default for that option.
        return new DwRichText(exprManager)
        {
            BackColor = this.BackColor,
            ControlCharsVisible = this.ControlCharsVisible,
            DisplayOnly = this.DisplayOnly,
            HeaderFooter = this.HeaderFooter,
            InputFieldBackColor = this.InputFieldBackColor,
            InputFieldNamesVisible = this.InputFieldNamesVisible,
            InputFieldVisible = this.InputFieldVisible,
            PictureFrame = this.PictureFrame,
            PopMenu = this.PopMenu,
            ReadOnly = this.ReadOnly,
            ReturnsVisible = this.ReturnsVisible,
            RulerBar = this.RulerBar,
            SpacesVisible = this.SpacesVisible,
            TabBar = this.TabBar,
            TabsVisible = this.TabsVisible,
            ToolBar = this.ToolBar,
            WordWrap = this.WordWrap,
        };
    }
}
