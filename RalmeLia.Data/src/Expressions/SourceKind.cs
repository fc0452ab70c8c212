/*
 * Holds the default source kind's name, the value MetadataProvider reports unless overridden.
 */
namespace RalmeLia.Expressions;
internal class SourceKind
{
    public const string Default = "Default";
}
