/*
 * Models a pen as three expression-capable values (color, line style and width), each holding
 * either a plain value or an expression that the expression manager handles.
 */
using DallaVo.Data;

namespace PowerScript.Bridge;

/// <summary>
/// Implementation of the <see cref="IDwPen"/> interface.
/// </summary>
internal class DwPen : DwElement<IDwPen>, IDwPen, IDwReadOnlyPen
{
    public DwPen(IDwExpressionManager exprManager) : base(exprManager)
    {
    }

    public IExpressionable<int> Color { get; set; }

    public IExpressionable<DwLineStyle> Style { get; set; }

    public IExpressionable<ushort> Width { get; set; }

    IReadOnlyExpressionable<int> IDwReadOnlyPen.Color => this.Color;

    IReadOnlyExpressionable<DwLineStyle> IDwReadOnlyPen.Style => this.Style;

    IReadOnlyExpressionable<ushort> IDwReadOnlyPen.Width => this.Width;

    /// <summary>
    /// Each value is cloned against the new manager, so edits to the copy's expressions leave this
    /// pen untouched. All three properties must be assigned before Clone runs, because the
    /// constructor leaves them unset and each one is dereferenced here.
    /// </summary>
    internal override IDwPen Clone(IDwExpressionManager exprManager)
    {
        return new DwPen(exprManager)
        {
            Color = this.Color.Clone(exprManager),
            Style = this.Style.Clone(exprManager),
            Width = this.Width.Clone(exprManager),
        };
    }
}
