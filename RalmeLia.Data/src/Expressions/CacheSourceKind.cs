/*
 * Names of cache and metadata source kinds. nameof makes each constant's value equal to its own
 * name. CacheCollection puts the kind in front of every provider key, so different kinds never
 * share entries.
 */
namespace RalmeLia.Expressions;

internal class CacheSourceKind
{
    public const string RAW_STRING = nameof(RAW_STRING);
    public const string METADATA_COLLECTION = nameof(METADATA_COLLECTION);
    public const string METADATA_PROVIDERS = nameof(METADATA_PROVIDERS);
    public const string METADATA_GROUPS = nameof(METADATA_GROUPS);
    public const string METADATA_METHODS = nameof(METADATA_METHODS);
    public const string METADATA_PARAMETERS = nameof(METADATA_PARAMETERS);
    public const string METADATA_VARIABLES = nameof(METADATA_VARIABLES);
    public const string EVALUATE_METHODS = nameof(EVALUATE_METHODS);
    public const string EVALUATE_PROPERTY = nameof(EVALUATE_PROPERTY);
    public const string COMPILE_PROPERTYS = nameof(COMPILE_PROPERTYS);
    public const string COMPILE_PROPERTY_PARAMS = nameof(COMPILE_PROPERTY_PARAMS);
}
