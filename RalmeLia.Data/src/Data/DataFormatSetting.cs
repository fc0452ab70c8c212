namespace RalmeLia.Data
{
    /// <summary>
    /// Row and column range and mapping used when data is imported or exported. Bounds are
    /// zero-based and inclusive; a negative bound (the default) means unbounded. A negative
    /// DwStartColumn maps columns in import order.
    /// </summary>
    public class DataFormatSetting
    {
        public int StartRow { get; set; } = -1;

        public int EndRow { get; set; } = -1;

        public int StartProperty { get; set; } = -1;

        public int EndProperty { get; set; } = -1;

        public int DwStartColumn { get; set; } = -1;

        /// <summary>
        /// Applied only when IsSpecifyMappingMethod is true; otherwise the data's own mapping is
        /// read.
        /// </summary>
        public MappingMethod MappingMethod { get; set; }

        public bool IsSpecifyMappingMethod { get; set; }
    }
}
