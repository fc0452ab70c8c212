/*
 * Holds the layout and behaviour settings shared by the drawn-object classes built on it: plain
 * values such as position, band, level and the move and resize flags, and expression-backed values
 * such as visibility, tag, pointer and sliding. Each constructor gives the object a fresh tooltip
 * tied to its expression manager, and the copying constructor then replaces it with a clone of the
 * source's tooltip. Every writable property is also exposed through the read-only interface as the
 * same instance, so read-only callers see later edits.
 */
using DallaVo.Data;

namespace PowerScript.Bridge
{
    internal abstract class Dwo<TDwo> : DwNode<TDwo>, IDwo<TDwo> where TDwo : IDwNode<TDwo>
    {
        public Dwo(string syntax) : base(syntax)
        {
            Tooltip = new DwTooltip(ExprManager);
        }

        internal Dwo(IDwExpressionManager exprManager) : base(exprManager)
        {
            Tooltip = new DwTooltip(ExprManager);
        }

        /// <summary>
        /// Plain values, including Name from the base, are copied directly, and each
        /// expression-backed member and the tooltip is cloned with exprManager, so every member
        /// declared in this class is set on the copy.
        /// </summary>
        internal Dwo(IDwo<TDwo> property, IDwExpressionManager exprManager) : this(exprManager)
        {
            Position = property.Position;
            Type = property.Type;
            Band = property.Band;
            Level = property.Level;
            Moveable = property.Moveable;
            Name = property.Name;
            Resizeable = property.Resizeable;
            HideSnaked = DwClone.Clone(property.HideSnaked, exprManager);
            Pointer = DwClone.Clone(property.Pointer, exprManager);
            SlideLeft = DwClone.Clone(property.SlideLeft, exprManager);
            SlideUp = DwClone.Clone(property.SlideUp, exprManager);
            Tag = DwClone.Clone(property.Tag, exprManager);
            Tooltip = DwClone.Clone(property.Tooltip, exprManager);
            Visible = DwClone.Clone(property.Visible, exprManager);
        }

        public int Position { get; set; }

        public DwoType Type { get; set; }

        public IExpressionable<short> HideSnaked { get; set; }

        public bool Moveable { get; set; }

        public IExpressionable<string> Pointer { get; set; }

        public bool Resizeable { get; set; }

        public IExpressionable<bool> SlideLeft { get; set; }

        public IExpressionable<DwSlideUpType> SlideUp { get; set; }

        public IExpressionable<string> Tag { get; set; }

        public IDwTooltip Tooltip { get; set; }

        public IExpressionable<bool> Visible { get; set; }

        public DwBandType Band { get; set; }

        IReadOnlyExpressionable<short> IDwoReadOnly.HideSnaked => HideSnaked;

        int  IDwoReadOnly.Level => Level;

        bool IDwoReadOnly.Moveable => Moveable;

        bool IDwoReadOnly.Resizeable => Resizeable;

        DwBandType IDwoReadOnly.Band => Band;

        IDwReadOnlyTooltip IDwoReadOnly.Tooltip => Tooltip;

        IReadOnlyExpressionable<string> IDwoReadOnly.Pointer => Pointer;

        IReadOnlyExpressionable<bool> IDwoReadOnly.SlideLeft => SlideLeft;

        IReadOnlyExpressionable<DwSlideUpType> IDwoReadOnly.SlideUp => SlideUp;

        IReadOnlyExpressionable<string> IDwoReadOnly.Tag => Tag;

        IReadOnlyExpressionable<bool> IDwoReadOnly.Visible => Visible;

        /// <summary>
        /// Starts at -1 until it is assigned or copied from a source object.
        /// </summary>
        public int Level { get; set; } = -1;
    }
}
