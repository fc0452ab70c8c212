/*
 * Extends IMetadataProvider over EvaluateResult with AddParameter, which adds a named value.
 */
namespace RalmeLia.Data
{
    using RalmeLia.Expressions;

    internal interface ITemplateExportMetadataProvider : IMetadataProvider<EvaluateResult>
    {
        void AddParameter(string name, object value);
    }
}
