namespace RalmeLia.Data;

/// <summary>
/// Context a SQL expression is resolved against, holding the model metadata used to expand property
/// references.
/// </summary>
internal interface ISqlExpressionContext
{
    PocoModelMeta ModelMeta { get; }

    /// <summary>
    /// {{TblAlias.PropName}} as {alias}.PropName
    /// </summary>
    string BuildPropertyRef(string expression);

    /// <summary>
    /// parameter name placehold
    /// </summary>
    string GetParameterPlacehold(string parameterName);

    /// <summary>
    /// {{EmbeddedMemberName.PropName}} as {selectName}.PropName
    /// </summary>
    string BuildEmbeddedModel(Type modelType, string selectName);
}
