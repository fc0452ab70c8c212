/*
 * Button drawn object that adds picture, text, alignment, size, tab order and event settings to
 * the control base. The copying constructor copies only base-level members; Clone completes the
 * copy by assigning this class's members in an object initializer, copying plain values directly
 * and cloning expression-backed ones with the target manager. Read-only interface members expose
 * the same instances.
 */
using DallaVo.Data;

namespace PowerScript.Bridge
{
    internal class DwoButton : DwoControlBase<IDwoButton>, IDwoButton
    {
        public DwoButton(string syntax) : base(syntax)
        {
        }

        internal DwoButton(IDwExpressionManager exprManager) : base(exprManager)
        {
        }

        /// <summary>
        /// Leaves every member declared in this class at its default; a full copy has to go through
        /// Clone.
        /// </summary>
        internal DwoButton(DwoControlBase<IDwoButton> property, IDwExpressionManager exprManager) : base(property, exprManager)
        {
        }

        public bool DefaultPicture { get; set; }

        public IExpressionable<bool> Enabled { get; set; }

        public IExpressionable<string> Filename { get; set; }

        public IExpressionable<int> Height { get; set; }

        public IExpressionable<DwHTextAlignType> HTextAlign { get; set; }

        public bool OriginalSize { get; set; }

        public bool SuppressEventProcessing { get; set; }

        public short TabSequence { get; set; }
        
        public IExpressionable<string> Text { get; set; }
        
        public IExpressionable<DwVTextAlignType> VTextAlign { get; set; }
        
        public IExpressionable<int> Width { get; set; }

        public override DwNodeType Node => DwNodeType.Button;

        /// <summary>
        /// Explicit read-only members return the writable values, so a change made through
        /// IDwoButton is visible through the read-only view.
        /// </summary>
        bool IDwoReadOnlyButton.DefaultPicture => DefaultPicture;

        IReadOnlyExpressionable<bool> IDwoReadOnlyButton.Enabled => Enabled;

        IReadOnlyExpressionable<string> IDwoReadOnlyButton.Filename => Filename;

        IReadOnlyExpressionable<int> IDwoReadOnlyButton.Height => Height;

        IReadOnlyExpressionable<DwHTextAlignType> IDwoReadOnlyButton.HTextAlign => HTextAlign;

        bool IDwoReadOnlyButton.OriginalSize => OriginalSize;

        bool IDwoReadOnlyButton.SuppressEventProcessing => SuppressEventProcessing;

        short IDwoReadOnlyButton.TabSequence => TabSequence;

        IReadOnlyExpressionable<string> IDwoReadOnlyButton.Text => Text;

        IReadOnlyExpressionable<DwVTextAlignType> IDwoReadOnlyButton.VTextAlign => VTextAlign;

        IReadOnlyExpressionable<int> IDwoReadOnlyButton.Width => Width;

        /// <summary>
        /// The initializer runs after the copying constructor, so base members are copied first and
        /// then each of the eleven members declared here; owner is the expression manager the
        /// cloned values are built with.
        /// </summary>
        internal override IDwoButton Clone(IDwExpressionManager owner)
        {
            return new DwoButton(this, owner)
            {
                DefaultPicture = DefaultPicture,
                Enabled = DwClone.Clone(Enabled, owner),
                Filename = DwClone.Clone(Filename, owner),
                Height = DwClone.Clone(Height, owner),
                HTextAlign = DwClone.Clone(HTextAlign, owner),
                OriginalSize = OriginalSize,
                SuppressEventProcessing = SuppressEventProcessing,
                TabSequence = TabSequence,
                Text = DwClone.Clone(Text, owner),
                VTextAlign = DwClone.Clone(VTextAlign, owner),
                Width = DwClone.Clone(Width, owner)
            };
        }
    }
}
