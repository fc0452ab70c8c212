
/*
 * Holds the settings of a column's Dddw node as plain values; ColumnMeta creates one per column on
 * that column's expression manager, callers read it through IDwReadOnlyDddw, and ColumnMeta.Clone
 * copies it through Clone.
 */
namespace DallaVo.Data
{
    internal class DwDddw : DwElement<IDwDddw>, IDwDddw, IDwReadOnlyDddw
    {
        public DwDddw(IDwExpressionManager exprManager) : base(exprManager) { }

        /// <summary>
        /// AutoRetrieve is the only property given a non-default initial value, so a fresh node
        /// retrieves automatically unless it is set to false.
        /// </summary>
        public bool AutoRetrieve { get; set; } = true;

        public bool AllowEdit { get; set; }

        public bool AutoHScroll { get; set; }

        public DwFontCase Case { get; set; }

        public string DataColumn { get; set; }

        public string DisplayColumn { get; set; }

        public bool HScrollBar { get; set; }

        public bool HSplitScroll { get; set; }

        public short Limit { get; set; }

        public short Lines { get; set; }

        public bool NilIsNull { get; set; }

        public short PercentWidth { get; set; }

        public bool Required { get; set; }

        public bool ShowList { get; set; }

        public bool UseAsBorder { get; set; }

        public bool VScrollBar { get; set; }

        /// <summary>
        /// The explicit IDwReadOnlyDddw members forward to the settable properties, so a caller
        /// holding the read-only interface sees the same live values but cannot set them.
        /// </summary>
        bool IDwReadOnlyDddw.AllowEdit => AllowEdit;

        bool IDwReadOnlyDddw.AutoHScroll => AutoHScroll;

        bool IDwReadOnlyDddw.AutoRetrieve => AutoRetrieve;

        DwFontCase IDwReadOnlyDddw.Case => Case;

        string IDwReadOnlyDddw.DataColumn => DataColumn;

        string IDwReadOnlyDddw.DisplayColumn => DisplayColumn;

        bool IDwReadOnlyDddw.HScrollBar => HScrollBar;

        bool IDwReadOnlyDddw.HSplitScroll => HSplitScroll;

        short IDwReadOnlyDddw.Limit => Limit;

        short IDwReadOnlyDddw.Lines => Lines;

        string IDwReadOnlyDddw.Name => Name;

        bool IDwReadOnlyDddw.NilIsNull => NilIsNull;

        short IDwReadOnlyDddw.PercentWidth => PercentWidth;

        bool IDwReadOnlyDddw.Required => Required;

        bool IDwReadOnlyDddw.ShowList => ShowList;

        bool IDwReadOnlyDddw.UseAsBorder => UseAsBorder;

        bool IDwReadOnlyDddw.VScrollBar => VScrollBar;
        /// <summary>
        /// Copies each settable property plus Name onto a new node bound to exprManager; the values
        /// are bools, shorts, an enum or immutable strings, so the copy shares no mutable state
        /// with the source.
        /// </summary>
        internal override IDwDddw Clone(IDwExpressionManager exprManager)
        {
            DwDddw dw = new (exprManager)
            {
                AllowEdit = AllowEdit,
                AutoHScroll = AutoHScroll,
                AutoRetrieve = AutoRetrieve,
                Case = Case,
                DataColumn = DataColumn,
                DisplayColumn = DisplayColumn,
                HScrollBar = HScrollBar,
                HSplitScroll = HSplitScroll,
                Limit = Limit,
                Lines = Lines,
                Name = Name,
                NilIsNull = NilIsNull,
                PercentWidth = PercentWidth,
                Required = Required,
                ShowList = ShowList,
                UseAsBorder = UseAsBorder,
                VScrollBar = VScrollBar
            };
            return dw;
        }
    }
}
