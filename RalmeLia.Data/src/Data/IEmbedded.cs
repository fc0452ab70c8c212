/*
 * Shared contract for embedded properties: one read-write string parameter value, which
 * IModelEmbedded and ISqlEmbedded extend.
 */
namespace RalmeLia.Data
{
    public interface IEmbedded
    {
        string ParamValue { get; set; }
    }
}
