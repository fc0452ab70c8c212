/*
 * Models a rounded rectangle drawing object: an expression-backed brush, pen, width, height and
 * X/Y position, plus EllipseWidth and EllipseHeight expressions. Those two extra values are the
 * only difference from the plain rectangle object. The building constructors attach a fresh brush
 * and pen to the base's expression manager. The copy constructor attaches nothing, because Clone
 * assigns cloned members straight after it runs. Explicit members expose every value through the
 * read-only interface as the same object.
 */
using DallaVo.Data;

namespace PowerScript.Bridge
{
    internal class DwoRoundRectangle : DwoLineBase<IDwoRoundRectangle>, IDwoRoundRectangle
    {
        public DwoRoundRectangle(string syntax) : base(syntax)
        {
            this.Brush = new DwBrush(ExprManager);
            this.Pen = new DwPen(ExprManager);
        }

        internal DwoRoundRectangle(IDwExpressionManager exprManager) : base(exprManager)
        {
            this.Brush = new DwBrush(ExprManager);
            this.Pen = new DwPen(ExprManager);
        }

        /// <summary>
        /// No brush or pen is created here; Clone's initializer sets all eight members.
        /// </summary>
        internal DwoRoundRectangle(DwoLineBase<IDwoRoundRectangle> property, IDwExpressionManager exprManager) : base(property, exprManager)
        {
        }

        public IDwBrush Brush { get; set; }

        /// <summary>
        /// Together with EllipseHeight this is the only state that sets this type apart from the
        /// rectangle object, and Clone copies both.
        /// </summary>
        public IExpressionable<int> EllipseHeight { get; set; }

        public IExpressionable<int> EllipseWidth { get; set; }

        public IExpressionable<int> Height { get; set; }

        public IDwPen Pen { get; set; }

        public IExpressionable<int> Width { get; set; }

        public IExpressionable<int> X { get; set; }

        public IExpressionable<int> Y { get; set; }
        IDwReadOnlyBrush IDwoReadOnlyRoundRectangle.Brush => Brush;
        IReadOnlyExpressionable<int> IDwoReadOnlyRoundRectangle.EllipseHeight => EllipseHeight;
        IReadOnlyExpressionable<int> IDwoReadOnlyRoundRectangle.EllipseWidth => EllipseWidth;
        IReadOnlyExpressionable<int> IDwoReadOnlyRoundRectangle.Height => Height;
        IDwReadOnlyPen IDwoReadOnlyRoundRectangle.Pen => Pen;
        IReadOnlyExpressionable<int> IDwoReadOnlyRoundRectangle.Width => Width;
        IReadOnlyExpressionable<int> IDwoReadOnlyRoundRectangle.X => X;
        IReadOnlyExpressionable<int> IDwoReadOnlyRoundRectangle.Y => Y;
        /// <summary>
        /// Reported as the RoundRectangle node kind, distinct from Rectangle.
        /// </summary>
        public override DwNodeType Node => DwNodeType.RoundRectangle;

        internal override IDwoRoundRectangle Clone(IDwExpressionManager exprManager)
        {
            // All eight members are cloned onto exprManager, so each must be non-null on the
            // source. Forgetting to add a new member here would leave it null on the copy.
            return new DwoRoundRectangle(this, exprManager)
            {
                Brush = this.Brush.Clone(exprManager),
                EllipseHeight = this.EllipseHeight.Clone(exprManager),
                EllipseWidth = this.EllipseWidth.Clone(exprManager),
                Height = this.Height.Clone(exprManager),
                Pen = this.Pen.Clone(exprManager),
                Width = this.Width.Clone(exprManager),
                X = this.X.Clone(exprManager),
                Y = this.Y.Clone(exprManager)
            };
        }

    }
}
