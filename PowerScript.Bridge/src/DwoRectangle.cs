/*
 * Models a rectangle drawing object with an expression-backed brush, pen, width, height and X/Y
 * position. It has the same shape as the oval object and differs only in node kind. The building
 * constructors attach a new brush and pen to the base's expression manager. The copy constructor
 * attaches none, relying on Clone to set cloned ones. The read-only rectangle interface is served
 * by explicit members that return the writable objects themselves.
 */
using DallaVo.Data;

namespace PowerScript.Bridge
{
    internal class DwoRectangle : DwoLineBase<IDwoRectangle>, IDwoRectangle
    {
        public DwoRectangle(string syntax) : base(syntax)
        {
            this.Brush = new DwBrush(ExprManager);
            this.Pen = new DwPen(ExprManager);
        }

        internal DwoRectangle(IDwExpressionManager exprManager) : base(exprManager)
        {
            this.Brush = new DwBrush(ExprManager);
            this.Pen = new DwPen(ExprManager);
        }

        /// <summary>
        /// Creates no brush or pen, because Clone's initializer supplies cloned ones.
        /// </summary>
        internal DwoRectangle(DwoLineBase<IDwoRectangle> property, IDwExpressionManager exprManager) : base(property, exprManager)
        {
        }

        public IDwBrush Brush { get; set; }

        public IExpressionable<int> Height { get; set; }

        public IDwPen Pen { get; set; }
        public IExpressionable<int> Width { get; set; }

        public IExpressionable<int> X { get; set; }

        public IExpressionable<int> Y { get; set; }
        IDwReadOnlyBrush IDwoReadOnlyRectangle.Brush => Brush;
        IReadOnlyExpressionable<int> IDwoReadOnlyRectangle.Height => Height;
        IDwReadOnlyPen IDwoReadOnlyRectangle.Pen => Pen;
        IReadOnlyExpressionable<int> IDwoReadOnlyRectangle.Width => Width;

        IReadOnlyExpressionable<int> IDwoReadOnlyRectangle.X => X;

        IReadOnlyExpressionable<int> IDwoReadOnlyRectangle.Y => Y;
        /// <summary>
        /// Reported as the Rectangle node kind; the rounded variant uses RoundRectangle instead.
        /// </summary>
        public override DwNodeType Node => DwNodeType.Rectangle;

        internal override IDwoRectangle Clone(IDwExpressionManager exprManager)
        {
            // Brush, pen and the four geometry expressions are each cloned onto exprManager, so
            // none of them may be null on the source.
            return new DwoRectangle(this, exprManager)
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
