/*
 * Holds tooltip settings as nullable expressionable values that are writable through IDwTooltip
 * and exposed read-only through IDwReadOnlyTooltip. The constructor creates a DwTooltipDelay on
 * the same expression manager, so Delay starts non-null while every other property starts null.
 * Clone rebuilds the whole object, including the nested delay, on another expression manager.
 */
using DallaVo.Data;

namespace PowerScript.Bridge
{
    internal class DwTooltip : DwElement<IDwTooltip>, IDwTooltip
    {
        public DwTooltip(IDwExpressionManager exprManager) : base(exprManager)
        {
            // ExprManager is the manager passed to the base constructor, so the delay resolves its
            // expressions against the same manager as the tooltip.
            Delay = new DwTooltipDelay(ExprManager);
        }

        public IExpressionable<int>? Backcolor { get; set; }
        public IDwTooltipDelay? Delay { get; set; }
        public IExpressionable<bool>? Enabled { get; set; }
        public IExpressionable<bool>? HasCloseButton { get; set; }
        public IExpressionable<string?>? Icon { get; set; }
        public IExpressionable<bool>? Isbubble { get; set; }
        public IExpressionable<short>? MaxWidth { get; set; }
        public IExpressionable<short>? Position { get; set; }
        public IExpressionable<string?>? Tip { get; set; }
        public IExpressionable<string?>? Title { get; set; }
        public IExpressionable<int>? Textcolor { get; set; }

        /// <summary>
        /// These explicit members return the same instances the mutable properties hold rather than
        /// copies, so a change made through a setter is visible through the read-only view.
        /// </summary>
        IReadOnlyExpressionable<int>? IDwReadOnlyTooltip.Backcolor => Backcolor;
        IDwReadOnlyTooltipDelay? IDwReadOnlyTooltip.Delay => Delay;
        IReadOnlyExpressionable<bool>? IDwReadOnlyTooltip.Enabled => Enabled;
        IReadOnlyExpressionable<bool>? IDwReadOnlyTooltip.HasCloseButton => HasCloseButton;
        IReadOnlyExpressionable<string?>? IDwReadOnlyTooltip.Icon => Icon;
        IReadOnlyExpressionable<bool>? IDwReadOnlyTooltip.Isbubble => Isbubble;
        IReadOnlyExpressionable<short>? IDwReadOnlyTooltip.MaxWidth => MaxWidth;
        IReadOnlyExpressionable<short>? IDwReadOnlyTooltip.Position => Position;
        IReadOnlyExpressionable<string?>? IDwReadOnlyTooltip.Tip => Tip;
        IReadOnlyExpressionable<string?>? IDwReadOnlyTooltip.Title => Title;
        IReadOnlyExpressionable<int>? IDwReadOnlyTooltip.Textcolor => Textcolor;

        /// <summary>
        /// Builds a deep copy bound to the given expression manager, so the copy's expressions
        /// resolve against that manager and not this one's. All members go through
        /// the Clone extension.
        /// </summary>
        internal override IDwTooltip Clone(IDwExpressionManager exprManager) => new DwTooltip(exprManager)
        {
            Backcolor = Backcolor.Clone(exprManager),
            Delay = Delay.Clone(exprManager),
            Enabled = Enabled.Clone(exprManager),
            HasCloseButton = HasCloseButton.Clone(exprManager),
            Icon = Icon.Clone(exprManager),
            Isbubble = Isbubble.Clone(exprManager),
            MaxWidth = MaxWidth.Clone(exprManager),
            Position = Position.Clone(exprManager),
            Tip = Tip.Clone(exprManager),
            Title = Title.Clone(exprManager),
            Textcolor = Textcolor.Clone(exprManager)
        };
    }
}
