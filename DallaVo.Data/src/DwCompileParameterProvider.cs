/*
 * Resolves parameter metadata for compiled expressions from either a type or a name. A type key
 * maps to one of three shared parameter expressions: data store, row or expression. A string key
 * maps to a DataWindow table argument of that name. The row and named arguments are recorded as
 * used on the options.
 */
using RalmeLia.Expressions;
using System.Linq.Expressions;
using System.Reflection;

namespace DallaVo.Data;

internal class DwCompileParameterProvider : DwCompileMetadataProvider
{
    public override MetadataType Type { get; } = MetadataType.Parameter;

    public override bool TryGet(object key, CompileParserOptions options, out Metadata<Expression> metadata)
    {
        if ((key is Type type && TryGet(options, type, out var parameter)) || (key is string name && TryGet(options, name, out parameter)))
        {
            metadata = new ParameterMetadata<Expression>(parameter.Name, parameter.Type, parameter);
            return true;
        }

        metadata = default;
        return false;
    }

    private bool TryGet(CompileParserOptions options, string name, out ParameterExpression parameter)
    {
        parameter = null;

        // A blank name throws instead of returning false.
        if (string.IsNullOrWhiteSpace(name))
            throw new ArgumentNullException(nameof(name));

        if (options.DataSource is IDwMeta dwMeta && dwMeta.DataWindow.Table.Arguments.TryGetValue(name, out var type))
        {
            // Each lookup creates a new ParameterExpression, so two lookups of the same name give
            // distinct objects.
            parameter = Expression.Parameter(type, name);
            options.AddUsedParameter(parameter);
        }

        return parameter is not null;
    }

    private bool TryGet(CompileParserOptions options, Type type, out ParameterExpression parameter)
    {
        parameter = null;

        if (typeof(IDataStoreBase).IsAssignableFrom(type))
        {
            parameter = DwCompileParserUtils.DataStore;
        }
        else if (typeof(IDwRow).IsAssignableFrom(type))
        {
            parameter = DwCompileParserUtils.Row;
            options.AddUsedParameter(parameter, true);
        }
        else if (typeof(IDwExpression).IsAssignableFrom(type))
        {
            parameter = DwCompileParserUtils.DwExpression;
        }

        return parameter is not null;
    }
}
