/*
 * Each construction creates its own EvaluateMetadataCollection and passes it to the base with the
 * expression, source kind, data source and custom data.
 */
namespace RalmeLia.Expressions
{
    public class EvaluateParserOptions : ParserOptions<EvaluateResult>
    {
        public EvaluateParserOptions(string expression, string sourceKind, object dataSource, object? customData = null)
            : base(expression, sourceKind, dataSource, new EvaluateMetadataCollection(), customData)
        {

        }
    }
}
