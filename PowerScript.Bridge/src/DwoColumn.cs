/*
 * Column drawn object carrying the column's data type, length, ID and its edit styles, each style
 * held as its own object. Both non-copying constructors create a fresh instance of every style
 * object tied to the column's expression manager, so a newly built column has no null style. The
 * copying constructor copies only base-level members, and Clone fills in every member declared
 * here, cloning expression-backed values and style objects with the target manager. The ID is what
 * links this object to its table column through the extension lookup.
 */
using DallaVo.Data;

namespace PowerScript.Bridge
{
    internal class DwoColumn : DwoControlBase<IDwoColumn>, IDwoColumn
    {
        /// <summary>
        /// Runs after the base constructor, so the eleven style objects receive whatever
        /// ExprManager it established. Expression-backed members such as Format, Protect and
        /// Accelerator are not created here and stay null until assigned.
        /// </summary>
        public DwoColumn(string syntax) : base(syntax)
        {
            CheckBox = new DwCheckBox(ExprManager);
            Criteria = new DwCriteria(ExprManager);
            Dddw = new DwDddw(ExprManager);
            Ddlb = new DwDdlb(ExprManager);
            Edit = new DwEdit(ExprManager);
            EditMask = new DwEditMask(ExprManager);
            Html = new DwHtml(ExprManager);
            Ink = new DwInk(ExprManager);
            InkEdit = new DwInkEdit(ExprManager);
            RadioButtons = new DwRadioButtons(ExprManager);
            RichEdit = new DwRichEdit(ExprManager);
        }

        /// <summary>
        /// Same eleven style objects as the syntax constructor, here bound to the manager passed in
        /// through the base.
        /// </summary>
        internal DwoColumn(IDwExpressionManager exprManager) : base(exprManager)
        {
            CheckBox = new DwCheckBox(ExprManager);
            Criteria = new DwCriteria(ExprManager);
            Dddw = new DwDddw(ExprManager);
            Ddlb = new DwDdlb(ExprManager);
            Edit = new DwEdit(ExprManager);
            EditMask = new DwEditMask(ExprManager);
            Html = new DwHtml(ExprManager);
            Ink = new DwInk(ExprManager);
            InkEdit = new DwInkEdit(ExprManager);
            RadioButtons = new DwRadioButtons(ExprManager);
            RichEdit = new DwRichEdit(ExprManager);
        }

        /// <summary>
        /// Creates no style objects; they stay null until Clone assigns clones of the source's
        /// ones.
        /// </summary>
        internal DwoColumn(DwoControlBase<IDwoColumn> property, IDwExpressionManager exprManager) : base(property, exprManager)
        {
        }

        public Type ColType { get; set; }

        public int Length { get; set; }

        public IExpressionable<string> Accelerator { get; set; }

        public IExpressionable<DwAlignmentType> Alignment { get; set; }

        public IExpressionable<DwBorderType> Border { get; set; }

        public bool BitmapName { get; set; }

        public IDwCriteria Criteria { get; set; }

        public IDwCheckBox CheckBox { get; set; }

        public IDwDddw Dddw { get; set; }

        public IDwDdlb Ddlb { get; set; }

        public IDwEdit Edit { get; set; }

        public IDwEditMask EditMask { get; set; }

        public IExpressionable<string> Format { get; set; }

        public IDwHtml Html { get; set; }

        /// <summary>
        /// Matched against table column IDs by GetTableColumn; Clone copies it unchanged, so the
        /// copy keeps the same ID.
        /// </summary>
        public short ID { get; set; }

        public IDwInk Ink { get; set; }

        public IDwInkEdit InkEdit { get; set; }
        public IExpressionable<bool> Mutiline { get; set; }

        public IExpressionable<bool> Protect { get; set; }

        public IDwRadioButtons RadioButtons { get; set; }

        public IDwRichEdit RichEdit { get; set; }

        public bool RightToLeft { get; set; }

        public int Row_In_Detail { get; set; }

        public short TabSequence { get; set; }

        public IExpressionable<int> Height { get; set; }

        public bool HeightAutoSize { get; set; }

        public IExpressionable<int> Width { get; set; }

        public DwWidthAutoSizeType WidthAutoSize { get; set; }

        public IExpressionable<bool> RichTextWidthAutoSize { get; set; }

        public override DwNodeType Node => DwNodeType.Column;

        /// <summary>
        /// Explicit read-only members return the same instances as the writable properties, so
        /// style objects edited through IDwoColumn are seen here.
        /// </summary>
        IReadOnlyExpressionable<string> IDwoReadOnlyColumn.Accelerator => Accelerator;

        IReadOnlyExpressionable<DwAlignmentType> IDwoReadOnlyColumn.Alignment => Alignment;

        IReadOnlyExpressionable<DwBorderType> IDwoReadOnlyColumn.Border => Border;

        IDwReadOnlyCheckBox IDwoReadOnlyColumn.CheckBox => CheckBox;

        IDwReadOnlyCriteria IDwoReadOnlyColumn.Criteria => Criteria;

        IDwReadOnlyDddw IDwoReadOnlyColumn.Dddw => Dddw;

        IDwReadOnlyDdlb IDwoReadOnlyColumn.Ddlb => Ddlb;

        IDwReadOnlyEdit IDwoReadOnlyColumn.Edit => Edit;

        IDwReadOnlyEditMask IDwoReadOnlyColumn.EditMask => EditMask;

        IReadOnlyExpressionable<string> IDwoReadOnlyColumn.Format => Format;

        IReadOnlyExpressionable<bool> IDwoReadOnlyColumn.Protect => Protect;

        IDwReadOnlyHtml IDwoReadOnlyColumn.Html => Html;

        IDwReadOnlyInk IDwoReadOnlyColumn.Ink => Ink;

        IDwReadOnlyInkEdit IDwoReadOnlyColumn.InkEdit => InkEdit;

        IReadOnlyExpressionable<bool> IDwoReadOnlyColumn.Mutiline => Mutiline;

        IDwReadOnlyRadioButtons IDwoReadOnlyColumn.RadioButtons => RadioButtons;

        IDwReadOnlyRichEdit IDwoReadOnlyColumn.RichEdit => RichEdit;

        bool IDwoReadOnlyColumn.RightToLeft => RightToLeft;

        short IDwoReadOnlyColumn.TabSequence => TabSequence;

        IReadOnlyExpressionable<int> IDwoReadOnlyColumn.Height => Height;

        bool IDwoReadOnlyColumn.HeightAutoSize => HeightAutoSize;

        IReadOnlyExpressionable<int> IDwoReadOnlyColumn.Width => Width;

        DwWidthAutoSizeType IDwoReadOnlyColumn.WidthAutoSize => WidthAutoSize;

        IReadOnlyExpressionable<bool> IDwoReadOnlyColumn.RichTextWidthAutoSize => RichTextWidthAutoSize;

        /// <summary>
        /// Plain values such as ColType, Length, ID, the autosize settings and the flags are copied
        /// directly, and every other member is cloned with exprManager, so each of the 29 members
        /// declared here is set on the copy. Accelerator alone is cloned by casting to DwElement
        /// and calling its own Clone through ?., so a null Accelerator (the state after either
        /// non-copying constructor) stays null on the copy.
        /// </summary>
        internal override IDwoColumn Clone(IDwExpressionManager exprManager)
        {
            return new DwoColumn(this, exprManager)
            {
                ColType = ColType,
                Length = Length,
                Accelerator = ((DwElement<IExpressionable<string>>)Accelerator)?.Clone(exprManager),
                Alignment = DwClone.Clone(Alignment, exprManager),
                BitmapName = BitmapName,
                Border = DwClone.Clone(Border, exprManager),
                CheckBox = DwClone.Clone(CheckBox, exprManager),
                Criteria = DwClone.Clone(Criteria, exprManager),
                Dddw = DwClone.Clone(Dddw, exprManager),
                Ddlb = DwClone.Clone(Ddlb, exprManager),
                Edit = DwClone.Clone(Edit, exprManager),
                EditMask = DwClone.Clone(EditMask, exprManager),
                Format = DwClone.Clone(Format, exprManager),
                Height = DwClone.Clone(Height, exprManager),
                HeightAutoSize = HeightAutoSize,
                Html = DwClone.Clone(Html, exprManager),
                ID = ID,
                Ink = DwClone.Clone(Ink, exprManager),
                InkEdit = DwClone.Clone(InkEdit, exprManager),
                Mutiline = DwClone.Clone(Mutiline, exprManager),
                Protect = DwClone.Clone(Protect, exprManager),
                RadioButtons = DwClone.Clone(RadioButtons, exprManager),
                RichEdit = DwClone.Clone(RichEdit, exprManager),
                RightToLeft = RightToLeft,
                Row_In_Detail = Row_In_Detail,
                TabSequence = TabSequence,
                Width = DwClone.Clone(Width, exprManager),
                WidthAutoSize = WidthAutoSize,
                RichTextWidthAutoSize = DwClone.Clone(RichTextWidthAutoSize, exprManager)
            };
        }
    }
}
