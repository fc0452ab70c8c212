/*
 * Models a picture object: an image file name, height, inversion and transparency held as
 * expression values, plus plain flags, a tab position and a transparent colour. Every value is
 * exposed writable and again through the read-only picture interface by explicit members that
 * return the same object. The building constructors create an Html settings object on the base's
 * expression manager. The copy constructor skips that because Clone assigns a cloned one
 * immediately afterwards.
 */
using DallaVo.Data;

namespace PowerScript.Bridge
{
    internal class DwoPicture : DwoBase<IDwoPicture>, IDwoPicture
    {
        public DwoPicture(string syntax) : base(syntax)
        {
            this.Html = new DwHtml(ExprManager);
        }

        internal DwoPicture(IDwExpressionManager exprManager) : base(exprManager)
        {
            this.Html = new DwHtml(ExprManager);
        }

        /// <summary>
        /// Leaves Html unset; Clone fills it from the source through its initializer.
        /// </summary>
        internal DwoPicture(DwoBase<IDwoPicture> property, IDwExpressionManager exprManager) : base(property, exprManager)
        {
        }

        public IExpressionable<string> Filename { get; set; }

        public bool FocusRectangle { get; set; }

        public IExpressionable<int> Height { get; set; }

        public IDwHtml Html { get; set; }

        public IExpressionable<bool> Invert { get; set; }

        public bool OriginalSize { get; set; }

        public short TabSequence { get; set; }

        public IExpressionable<short> Transparency { get; set; }

        /// <summary>
        /// Stored as a plain int, not an expression, so it cannot vary per evaluation the way
        /// Transparency can.
        /// </summary>
        public int TransparentColor { get; set; }
        IReadOnlyExpressionable<string> IDwoReadOnlyPicture.Filename => Filename;
        bool IDwoReadOnlyPicture.FocusRectangle => FocusRectangle;
        IReadOnlyExpressionable<int> IDwoReadOnlyPicture.Height => Height;
        IDwReadOnlyHtml IDwoReadOnlyPicture.Html => Html;
        IReadOnlyExpressionable<bool> IDwoReadOnlyPicture.Invert => Invert;
        bool IDwoReadOnlyPicture.OriginalSize => OriginalSize;
        short IDwoReadOnlyPicture.TabSequence => TabSequence;
        IReadOnlyExpressionable<short> IDwoReadOnlyPicture.Transparency => Transparency;
        int IDwoReadOnlyPicture.TransparentColor => TransparentColor;
        /// <summary>
        /// Pictures are reported as the Bitmap node kind.
        /// </summary>
        public override DwNodeType Node => DwNodeType.Bitmap;

        internal override IDwoPicture Clone(IDwExpressionManager exprManager)
        {
            // Filename, Height, Html, Invert and Transparency are cloned onto exprManager, so each
            // must already be set on the source. The bools, the short tab position and the int
            // colour are assigned directly.
            return new DwoPicture(this, exprManager)
            {
                Filename = this.Filename.Clone(exprManager),
                FocusRectangle = this.FocusRectangle,
                Height = this.Height.Clone(exprManager),
                Html = this.Html.Clone(exprManager),
                Invert = this.Invert.Clone(exprManager),
                OriginalSize = this.OriginalSize,
                TabSequence = this.TabSequence,
                Transparency = this.Transparency.Clone(exprManager),
                TransparentColor = this.TransparentColor
            };
        }

    }
}
