/*
 * Describes a group box control with a border, size, text and reading direction. It is built on
 * DwoControlBase and exposed both for editing and through IDwoReadOnlyGroupBox. None of its
 * constructors create values for its own properties, so these stay null or false until set. Clone
 * copies them onto a new instance made by the copy constructor.
 */
using DallaVo.Data;
using PowerScript.Bridge;

namespace PowerScript.Bridge
{
    internal class DwoGroupBox : DwoControlBase<IDwoGroupBox>, IDwoGroupBox, IDwoReadOnlyGroupBox
    {
        public DwoGroupBox(string syntax) : base(syntax)
        {
        }

        internal DwoGroupBox(IDwExpressionManager exprManager) : base(exprManager)
        {
        }

        internal DwoGroupBox(DwoControlBase<IDwoGroupBox> property, IDwExpressionManager exprManager) : base(property, exprManager)
        {
        }

        public IExpressionable<DwBorderType> Border { get; set; }

        public IExpressionable<int> Height { get; set; }

        public bool RightToLeft { get; set; }

        public IExpressionable<string> Text { get; set; }

        public IExpressionable<int> Width { get; set; }

        public override DwNodeType Node
        {
            get
            {
                return DwNodeType.GroupBox;
            }
        }

        /// <summary>
        /// The explicit read-only members return the same objects as the mutable properties, not
        /// copies.
        /// </summary>
        IReadOnlyExpressionable<DwBorderType> IDwoReadOnlyGroupBox.Border
        {
            get
            {
                return this.Border;
            }
        }

        IReadOnlyExpressionable<int> IDwoReadOnlyGroupBox.Height
        {
            get
            {
                return this.Height;
            }
        }

        bool IDwoReadOnlyGroupBox.RightToLeft
        {
            get
            {
                return this.RightToLeft;
            }
        }

        IReadOnlyExpressionable<string> IDwoReadOnlyGroupBox.Text
        {
            get
            {
                return this.Text;
            }
        }

        IReadOnlyExpressionable<int> IDwoReadOnlyGroupBox.Width
        {
            get
            {
                return this.Width;
            }
        }

        /// <summary>
        /// The source goes to the base copy constructor. RightToLeft is a bool and is copied by
        /// value; the four expression properties are cloned with the target manager.
        /// </summary>
        internal override IDwoGroupBox Clone(IDwExpressionManager exprManager)
        {
            return new DwoGroupBox(this, exprManager)
            {
                Border = DwClone.Clone<IExpressionable<DwBorderType>>(this.Border, exprManager),
                Height = DwClone.Clone<IExpressionable<int>>(this.Height, exprManager),
                RightToLeft = this.RightToLeft,
                Text = DwClone.Clone<IExpressionable<string>>(this.Text, exprManager),
                Width = DwClone.Clone<IExpressionable<int>>(this.Width, exprManager)
            };
        }
    }
}
