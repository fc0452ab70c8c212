/*
 * Variable provider that resolves nothing: every lookup returns false with null metadata, so no
 * name is ever compiled as a variable.
 */
using RalmeLia.Expressions;
using System.Linq.Expressions;

namespace DallaVo.Data;

internal class DwCompileVariableProvider : DwCompileMetadataProvider
{
    public override MetadataType Type { get; } = MetadataType.Variable;

    public override bool TryGet(object key, CompileParserOptions options, out Metadata<Expression> metadata)
    {
        metadata = null;
        return false;
    }
}
