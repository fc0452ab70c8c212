/*
 * Models an oval drawing object whose brush, pen, size and position are expression-backed values.
 * Each value is exposed as a writable property and again, through explicit members, as the
 * read-only oval interface returning the same object. The two building constructors give it a
 * fresh brush and pen on the base's expression manager. The copy constructor leaves them unset so
 * that Clone can assign copies bound to a target manager.
 */
using DallaVo.Data;

namespace PowerScript.Bridge
{
    internal class DwoOval : DwoLineBase<IDwoOval>, IDwoOval
    {
        public DwoOval(string syntax) : base(syntax)
        {
            this.Brush = new DwBrush(ExprManager);
            this.Pen = new DwPen(ExprManager);
        }

        /// <summary>
        /// Same setup as the syntax constructor, but the expression manager is supplied instead of
        /// being built from syntax text.
        /// </summary>
        internal DwoOval(IDwExpressionManager exprManager) : base(exprManager)
        {
            this.Brush = new DwBrush(ExprManager);
            this.Pen = new DwPen(ExprManager);
        }

        /// <summary>
        /// Creates no brush or pen; the caller (Clone) assigns them in its object initializer right
        /// after.
        /// </summary>
        internal DwoOval(DwoLineBase<IDwoOval> property, IDwExpressionManager exprManager) : base(property, exprManager)
        {
        }

        public IDwBrush Brush { get; set; }

        public IExpressionable<int> Height { get; set; }

        public IDwPen Pen { get; set; }
        public IExpressionable<int> Width { get; set; }

        public IExpressionable<int> X { get; set; }

        public IExpressionable<int> Y { get; set; }
        IDwReadOnlyBrush IDwoReadOnlyOval.Brush => Brush;
        IReadOnlyExpressionable<int> IDwoReadOnlyOval.Height => Height;
        IDwReadOnlyPen IDwoReadOnlyOval.Pen => Pen;
        IReadOnlyExpressionable<int> IDwoReadOnlyOval.Width => Width;

        IReadOnlyExpressionable<int> IDwoReadOnlyOval.X => X;

        IReadOnlyExpressionable<int> IDwoReadOnlyOval.Y => Y;
        /// <summary>
        /// Ovals are reported as the Ellipse node kind.
        /// </summary>
        public override DwNodeType Node => DwNodeType.Ellipse;

        internal override IDwoOval Clone(IDwExpressionManager exprManager)
        {
            // Each of the six members is cloned against exprManager, so all of them must be
            // non-null. The source itself goes to the base copy constructor.
            return new DwoOval(this, exprManager)
            {
                Brush = this.Brush.Clone(exprManager),
                Height = this.Height.Clone(exprManager),
                Pen = this.Pen.Clone(exprManager),
                Width = this.Width.Clone(exprManager),
                X = this.X.Clone(exprManager),
                Y = this.Y.Clone(exprManager)
            };
        }

    }
}
