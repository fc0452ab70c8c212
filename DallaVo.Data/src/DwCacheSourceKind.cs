/*
 * Holds cache-category keys, each built by prefixing its own name with DW_PREFIX, so DW_RAW_STRING
 * is the text "DW_PREFIXDW_RAW_STRING".
 */
namespace DallaVo.Data
{
    class DwCacheSourceKind
    {
        public const string DW_PREFIX = nameof(DW_PREFIX);
        public const string DW_RAW_STRING = DW_PREFIX + nameof(DW_RAW_STRING);
        public const string COMPILE_GROUP = DW_PREFIX + nameof(COMPILE_GROUP);
        public const string COMPILE_PROPERTY = DW_PREFIX + nameof(COMPILE_PROPERTY);
        public const string EVALUATE_PROPERTY = DW_PREFIX + nameof(EVALUATE_PROPERTY);
        public const string REFACTOR_PROPERTY = DW_PREFIX + nameof(REFACTOR_PROPERTY);
    }
}
