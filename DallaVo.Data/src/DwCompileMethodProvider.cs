/*
 * Serves method metadata for compiled expressions from one static table, built once from the
 * compile method meta parser and keyed by method name.
 */
using RalmeLia.Expressions;
using System.Linq.Expressions;

namespace DallaVo.Data;

internal class DwCompileMethodProvider : DwCompileMetadataProvider
{
    private static readonly IDictionary<string, DwCompileMethodMetadata> _methods = MethodData.Get<DwCompileMethodMetadata, Expression, ParameterExpression>
    (
        DwCompileMethodMetaParser.Instance.GetMethodMeta
    );

    public override MetadataType Type { get; } = MetadataType.Method;

    public override bool TryGet(object key, CompileParserOptions options, out Metadata<Expression> metadata)
    {
        // The key is cast to string, so a non-string key throws InvalidCastException.
        bool result = _methods.TryGetValue((string)key, out var value);
        metadata = value;

        return result;
    }
}
