/*
 * Models a text control: alignment, border, enabled state, text, width and height held as
 * expression values, plus focus, tab and autosize flags and an Html settings object. Each value is
 * exposed writable and again through explicit read-only members that return the same objects. The
 * building constructors create the Html object on the base's expression manager. The copy
 * constructor relies on Clone to assign a cloned one. Clone rebuilds every expression against the
 * target manager and copies the plain values.
 */
using DallaVo.Data;

namespace PowerScript.Bridge
{
    internal class DwoText : DwoControlBase<IDwoText>, IDwoText
    {
        public DwoText(string syntax) : base(syntax)
        {
            this.Html = new DwHtml(ExprManager);
        }

        internal DwoText(IDwExpressionManager exprManager) : base(exprManager)
        {
            this.Html = new DwHtml(ExprManager);
        }

        /// <summary>
        /// Html is left unset because Clone supplies a cloned one through its initializer.
        /// </summary>
        internal DwoText(DwoControlBase<IDwoText> property, IDwExpressionManager exprManager) : base(property, exprManager)
        {
        }

        public IExpressionable<DwAlignmentType> Alignment { get; set; }

        public IExpressionable<DwBorderType> Border { get; set; }

        /// <summary>
        /// An expression, unlike the plain bool flags below, so it has a read-only expression view.
        /// </summary>
        public IExpressionable<bool> Enabled { get; set; }

        public bool FocusRectangle { get; set; }

        public short TabSequence { get; set; }

        public IExpressionable<string> Text { get; set; }

        public IExpressionable<int> Width { get; set; }
        public IExpressionable<int> Height { get; set; }
        public bool HeightAutoSize { get; set; }
        public IDwHtml Html { get; set; }
        IReadOnlyExpressionable<DwAlignmentType> IDwoReadOnlyText.Alignment => Alignment;
        IReadOnlyExpressionable<DwBorderType> IDwoReadOnlyText.Border => Border;
        IReadOnlyExpressionable<bool> IDwoReadOnlyText.Enabled => Enabled;
        bool IDwoReadOnlyText.FocusRectangle => FocusRectangle;
        IReadOnlyExpressionable<int> IDwoReadOnlyText.Height => Height;
        bool IDwoReadOnlyText.HeightAutoSize => HeightAutoSize;
        IDwReadOnlyHtml IDwoReadOnlyText.Html => Html;
        short IDwoReadOnlyText.TabSequence => TabSequence;
        IReadOnlyExpressionable<string> IDwoReadOnlyText.Text => Text;
        IReadOnlyExpressionable<int> IDwoReadOnlyText.Width => Width;
        /// <summary>
        /// Reported as the Text node kind.
        /// </summary>
        public override DwNodeType Node => DwNodeType.Text;

        internal override IDwoText Clone(IDwExpressionManager exprManager)
        {
            // Seven members are cloned onto exprManager: Alignment, Border, Enabled, Height, Html,
            // Text and Width. All seven must be non-null. FocusRectangle, HeightAutoSize and
            // TabSequence are assigned by value.
            return new DwoText(this, exprManager)
            {
                Alignment = this.Alignment.Clone(exprManager),
                Border = this.Border.Clone(exprManager),
                Enabled = this.Enabled.Clone(exprManager),
                FocusRectangle = this.FocusRectangle,
                Height = this.Height.Clone(exprManager),
                HeightAutoSize = this.HeightAutoSize,
                Html = this.Html.Clone(exprManager),
                TabSequence = this.TabSequence,
                Text = this.Text.Clone(exprManager),
                Width = this.Width.Clone(exprManager)
            };
        }

    }
}
