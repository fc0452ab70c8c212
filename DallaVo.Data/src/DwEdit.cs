
/*
 * Stores the settings of an edit-style element and exposes them in two ways: as mutable properties
 * through IDwEdit, and as a read-only view through IDwReadOnlyEdit. Limit and Required pass every
 * assigned value on to an optional property builder supplied at construction. The other properties
 * only store their values. Clone builds a new instance with the same settings, bound to another
 * expression manager.
 */
namespace DallaVo.Data
{
    internal class DwEdit
        : DwElement<IDwEdit>, IDwEdit, IDwReadOnlyEdit
    {
        /// <summary>
        /// Optional receiver of Limit and Required changes; when null, those setters only store the
        /// value.
        /// </summary>
        private readonly IDwModelPropertyBuilder? _properyBuilder;

        private bool _isRequired;
        private short _limit;

        /// <summary>
        /// Creates an instance with no builder, so Limit and Required changes are kept locally
        /// only.
        /// </summary>
        public DwEdit(
            IDwExpressionManager exprManager
        ) : this(exprManager, null)
        {
        }

        /// <summary>
        /// The builder is not told the starting values (Limit 0, Required false); it only hears
        /// about assignments made after construction.
        /// </summary>
        internal DwEdit(
            IDwExpressionManager exprManager,
            IDwModelPropertyBuilder? propertyBuilder
        ) : base(exprManager)
        {
            _properyBuilder = propertyBuilder;
        }

        #region IDwEdit Members

        public bool AutoHScroll { get; set; }

        public bool AutoSelect { get; set; }

        public bool AutoVScroll { get; set; }

        public DwFontCase Case { get; set; }

        public bool CodeTable { get; set; }

        public bool DisplayOnly { get; set; }

        public bool FocusRectangle { get; set; }

        public IExpressionable<string>? Format { get; set; }

        public bool HScrollBar { get; set; }

        public short Limit
        {
            get { return _limit; }
            // Stores the value first, then forwards the stored value. For example, Limit = 20
            // calls Limit(20) on the builder on every assignment, even when the value is
            // unchanged.
            set
            {
                _limit = value;
                if (_properyBuilder != null)
                {
                    _properyBuilder.Limit(_limit);
                }
            }
        }

        public bool NilIsNull { get; set; }

        public string? Password { get; set; }

        public bool Required
        {
            get { return _isRequired; }
            // Same pattern as Limit: store, then forward to the builder if one exists.
            set
            {
                _isRequired = value;
                if (_properyBuilder != null)
                {
                    _properyBuilder.Required(_isRequired);
                }
            }
        }

        public DwEditStyle Style { get; set; }

        public bool UseEllipsis { get; set; }

        public bool ValidateCode { get; set; }

        public bool VScrollBar { get; set; }

        #endregion IDwEdit Members

        #region IDwReadOnlyEdit Members

        /// <summary>
        /// Each read-only member reads through the public property, so the view always shows
        /// current values rather than a snapshot.
        /// </summary>
        bool IDwReadOnlyEdit.AutoHScroll => AutoHScroll;

        bool IDwReadOnlyEdit.AutoSelect => AutoSelect;

        bool IDwReadOnlyEdit.AutoVScroll => AutoVScroll;

        DwFontCase IDwReadOnlyEdit.Case => Case;

        bool IDwReadOnlyEdit.CodeTable => CodeTable;

        bool IDwReadOnlyEdit.DisplayOnly => DisplayOnly;

        bool IDwReadOnlyEdit.FocusRectangle => FocusRectangle;

        IReadOnlyExpressionable<string>? IDwReadOnlyEdit.Format => Format;

        bool IDwReadOnlyEdit.HScrollBar => HScrollBar;

        short IDwReadOnlyEdit.Limit => Limit;

        string IDwReadOnlyEdit.Name => Name;

        bool IDwReadOnlyEdit.NilIsNull => NilIsNull;

        string? IDwReadOnlyEdit.Password => Password;

        bool IDwReadOnlyEdit.Required => Required;

        bool IDwReadOnlyEdit.UseEllipsis => UseEllipsis;

        bool IDwReadOnlyEdit.ValidateCode => ValidateCode;

        bool IDwReadOnlyEdit.VScrollBar => VScrollBar;

        #endregion IDwReadOnlyEdit Members

        /// <summary>
        /// Uses the public constructor, so the copy has no builder and its initializer assignments
        /// to Limit and Required are stored only. Format is cloned against the new expression
        /// manager instead of being shared.
        /// </summary>
        internal override IDwEdit Clone(
            IDwExpressionManager exprManager
        )
        {
            return new DwEdit(exprManager)
            {
                AutoHScroll = AutoHScroll,
                AutoSelect = AutoSelect,
                AutoVScroll = AutoVScroll,
                Case = Case,
                CodeTable = CodeTable,
                DisplayOnly = DisplayOnly,
                FocusRectangle = FocusRectangle,
                HScrollBar = HScrollBar,
                Limit = Limit,
                Name = Name,
                NilIsNull = NilIsNull,
                Password = Password,
                Required = Required,
                Style = Style,
                UseEllipsis = UseEllipsis,
                ValidateCode = ValidateCode,
                VScrollBar = VScrollBar,
                Format = DwClone.Clone(Format, exprManager)
            };
        }
    }
}
