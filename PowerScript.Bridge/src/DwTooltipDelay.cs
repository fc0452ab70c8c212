/*
 * Holds the two tooltip delay values, Initial and Visible, as nullable expressionable shorts,
 * exposes them read-only through IDwReadOnlyTooltipDelay, and copies both onto another expression
 * manager in Clone.
 */
using DallaVo.Data;

namespace PowerScript.Bridge
{
    internal class DwTooltipDelay : DwElement<IDwTooltipDelay>, IDwTooltipDelay
    {
        public DwTooltipDelay(IDwExpressionManager exprManager) : base(exprManager) { }

        public IExpressionable<short>? Initial { get; set; }

        public IExpressionable<short>? Visible { get; set; }

        IReadOnlyExpressionable<short>? IDwReadOnlyTooltipDelay.Initial => Initial;
        IReadOnlyExpressionable<short>? IDwReadOnlyTooltipDelay.Visible => Visible;

        internal override IDwTooltipDelay Clone(IDwExpressionManager exprManager) => new DwTooltipDelay(exprManager)
        {
            Initial = Initial.Clone(exprManager),
            Visible = Visible.Clone(exprManager)
        };
    }
}
