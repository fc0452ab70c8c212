/*
 * Describes a line drawn from (X1, Y1) to (X2, Y2) with a pen, built on DwoLineBase, which
 * supplies the background. The main constructors create a pen on the node's ExprManager but leave
 * the four coordinates null. Clone makes the copy through the copy constructor, which clones the
 * background, and then clones the pen and the coordinates itself.
 */
using DallaVo.Data;
using PowerScript.Bridge;

namespace PowerScript.Bridge
{
    internal class DwoLine : DwoLineBase<IDwoLine>, IDwoLine, IDwoReadOnlyLine
    {
        public DwoLine(string syntax) : base(syntax)
        {
            Pen = new DwPen(ExprManager);
        }

        internal DwoLine(IDwExpressionManager exprManager) : base(exprManager)
        {
            Pen = new DwPen(ExprManager);
        }

        /// <summary>
        /// Creates no Pen; Clone assigns one right after.
        /// </summary>
        internal DwoLine(DwoLineBase<IDwoLine> property, IDwExpressionManager exprManager) : base(property, exprManager)
        {
        }

        public IDwPen Pen { get; set; }

        public IExpressionable<int> X1 { get; set; }

        public IExpressionable<int> X2 { get; set; }

        public IExpressionable<int> Y1 { get; set; }

        public IExpressionable<int> Y2 { get; set; }

        public override DwNodeType Node
        {
            get
            {
                return DwNodeType.Line;
            }
        }

        /// <summary>
        /// The read-only members return the same pen and coordinate objects as the mutable
        /// properties.
        /// </summary>
        IDwReadOnlyPen IDwoReadOnlyLine.Pen
        {
            get
            {
                return this.Pen;
            }
        }

        IReadOnlyExpressionable<int> IDwoReadOnlyLine.X1
        {
            get
            {
                return this.X1;
            }
        }

        IReadOnlyExpressionable<int> IDwoReadOnlyLine.X2
        {
            get
            {
                return this.X2;
            }
        }

        IReadOnlyExpressionable<int> IDwoReadOnlyLine.Y1
        {
            get
            {
                return this.Y1;
            }
        }

        IReadOnlyExpressionable<int> IDwoReadOnlyLine.Y2
        {
            get
            {
                return this.Y2;
            }
        }

        /// <summary>
        /// Background is not set here because the DwoLineBase copy constructor already clones it
        /// from this line.
        /// </summary>
        internal override IDwoLine Clone(IDwExpressionManager exprManager)
        {
            return new DwoLine(this, exprManager)
            {
                Pen = DwClone.Clone<IDwPen>(this.Pen, exprManager),
                X1 = DwClone.Clone<IExpressionable<int>>(this.X1, exprManager),
                X2 = DwClone.Clone<IExpressionable<int>>(this.X2, exprManager),
                Y1 = DwClone.Clone<IExpressionable<int>>(this.Y1, exprManager),
                Y2 = DwClone.Clone<IExpressionable<int>>(this.Y2, exprManager)
            };
        }
    }
}
