/*
 * Describes how a piece of text is shown: a plain alignment value, five expression-bound settings
 * and a font object. All of them are tied to one expression manager, and Clone re-binds them to
 * another.
 */
namespace PowerScript.Bridge;

using DallaVo.Data;

internal class DwDispAttr : DwElement<IDwDispAttr>, IDwDispAttr
{
    /// <summary>
    /// Font is the only member given a value here; the expression-bound properties stay null until
    /// assigned.
    /// </summary>
    public DwDispAttr(IDwExpressionManager exprManager) : base(exprManager)
    {
        Font = new DwFont(exprManager);
    }

    // value

    public DwAlignmentType Alignment { get; set; }

    // expressionable

    public IExpressionable<bool> AutoSize { get; set; } = null!;
    public IExpressionable<int> BackColor { get; set; } = null!;
    public IExpressionable<string> DisplayExpression { get; set; } = null!;
    public IExpressionable<string> Format { get; set; } = null!;
    public IExpressionable<int> TextColor { get; set; } = null!;

    // objects

    public IDwFont Font { get; set; }

    DwAlignmentType IDwReadOnlyDispAttr.Alignment => Alignment;
    IReadOnlyExpressionable<bool> IDwReadOnlyDispAttr.AutoSize => AutoSize;
    IReadOnlyExpressionable<int> IDwReadOnlyDispAttr.BackColor => BackColor;
    IReadOnlyExpressionable<string> IDwReadOnlyDispAttr.DisplayExpression => DisplayExpression;
    IDwReadOnlyFont IDwReadOnlyDispAttr.Font => Font;
    IReadOnlyExpressionable<string> IDwReadOnlyDispAttr.Format => Format;
    IReadOnlyExpressionable<int> IDwReadOnlyDispAttr.TextColor => TextColor;

    /// <summary>
    /// Alignment is an enum and is copied directly, while every other member is cloned for the new
    /// manager. The cloned font replaces the one the constructor created.
    /// </summary>
    internal override IDwDispAttr Clone(IDwExpressionManager exprManager) => new DwDispAttr(exprManager)
    {
        Alignment = Alignment,
        AutoSize = AutoSize.Clone(exprManager),
        BackColor = BackColor.Clone(exprManager),
        DisplayExpression = DisplayExpression.Clone(exprManager),
        Font = Font.Clone(exprManager),
        Format = Format.Clone(exprManager),
        TextColor = TextColor.Clone(exprManager)
    };
}
