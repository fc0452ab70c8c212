/*
 * Resolves a stored procedure call to one of the procedure's parameter schemas. TryParse and
 * TryParseAsync tokenize the text, read the procedure name and load every schema the provider
 * returns for it. They try those schemas through TryGetProcedureInfo, then fall back to the
 * TryGetSpecialProcedureInfo hook, which finds nothing in this class. For each candidate schema,
 * the call's arguments are merged with the schema's parameters by TryMergeProcedureParameters, or
 * by TryMergeRawParameters for raw SQL, and the first schema that merges wins. When several
 * schemas exist, a schema must first match the supplied values by count and IsSchemaMatch.
 */
using System.Data;

namespace RalmeLia.Data;

internal abstract class ProcedureSyntaxParser : RoutineSyntaxParser
{
    public ProcedureSyntaxParser(DataContext dataContext)
        : base(dataContext)
    {
    }

    /// <summary>
    /// Makes the no-argument merge append an int return-value parameter after the schema's
    /// parameters.
    /// </summary>
    protected override bool IsNeedAppendReturnParameter => true;

    public override bool TryParse(string sqlText, bool isRpc, ISqlGenerationHelper helper,
        object[] parameters, out ProcedureInfo procedureInfo)
    {
        var tokenizer = GetSqlSyntaxTokenizer(sqlText, helper);
        var procedureName = tokenizer.GetProcedureName();

        IReadOnlyList<ProcedureSchema> schemas = _dataContext.AdoDbSchemaProvider
            .GetProcedureParameterSchema(procedureName);

        var matched = TryGetProcedureInfo(schemas, tokenizer, helper, isRpc, parameters, out procedureInfo);
        // The hook runs only when no schema merged.
        matched = matched || TryGetSpecialProcedureInfo(tokenizer, schemas, out procedureInfo);
        return matched;
    }
    
    public override async Task<ProcedureInfo> TryParseAsync(string sqlText, bool isRpc, ISqlGenerationHelper helper,
        object[] parameters, CancellationToken cancellationToken)
    {
        var tokenizer = GetSqlSyntaxTokenizer(sqlText, helper);
        var procedureName = tokenizer.GetProcedureName();

        IReadOnlyList<ProcedureSchema> schemas = await _dataContext.AdoDbSchemaProvider
            .GetProcedureParameterSchemaAsync(procedureName, cancellationToken);
        TryGetProcedureInfo(schemas, tokenizer, helper, isRpc, parameters, out ProcedureInfo procedureInfo);
        // Same order as TryParse; a null result means neither the schemas nor the hook produced a
        // match.
        if (procedureInfo == null) TryGetSpecialProcedureInfo(tokenizer, schemas, out procedureInfo);
        return procedureInfo;
    }

    protected bool TryMergeProcedureParameters(string procedureName, bool isRpc, bool hasMultiSchema,
        IReadOnlyList<ParamValue> procedureParameters, IReadOnlyList<IAdoDbParameter> dbParameters,
        ISqlGenerationHelper helper, out List<IAdoDbParameter> mergedParameters)
    {
        mergedParameters = new List<IAdoDbParameter>();
        IReadOnlyList<IAdoDbParameter> validDbParameters = GetValidDbParameter(dbParameters);
        // Keys drop the first character of each schema name, so an argument named 'id' matches
        // '@id' case-insensitively; duplicate names make ToDictionary throw.
        Dictionary<string, IAdoDbParameter> nameDbParametersMap =
            validDbParameters.ToDictionary(x => x.ParameterName[1..], x => x, StringComparer.OrdinalIgnoreCase);
        List<IAdoDbParameter> usedDbParam = new List<IAdoDbParameter>();
        if (procedureParameters.Count > 0)
        {
            for (var index = 0; index < procedureParameters.Count; index++)
            {
                IAdoDbParameter adoDbParameter;
                ParamValue parameter = procedureParameters[index];
                if (parameter.Direction != ParameterDirection.ReturnValue)
                {
                    IAdoDbParameter dbParameter;
                    // Unnamed arguments match schema parameters by position, counting every
                    // earlier argument including return-value ones; more positional arguments than
                    // schema parameters, or an unknown name, rejects this schema.
                    if (string.IsNullOrWhiteSpace(parameter.Name))
                    {
                        if (index < validDbParameters.Count)
                        {
                            dbParameter = validDbParameters[index];
                        }
                        else
                        {
                            return false;
                        }
                        
                    }
                    else if (!nameDbParametersMap.TryGetValue(parameter.Name, out dbParameter))
                    {
                        return false;
                    }

                    // The value is converted to the schema parameter's type, and the new parameter
                    // copies name, type, direction, precision, scale and position; the cast
                    // requires schema parameters to be AdoDbParameter instances.
                    object? value = ChangeValueType(parameter.Value, dbParameter.ClrType, dbParameter.TypeName);
                    AdoDbParameter rawAdoDbParameter = (AdoDbParameter)dbParameter;
                    adoDbParameter = new AdoDbParameter(dbParameter.ParameterName, value, dbParameter.ClrType,
                        dbParameter.Direction, GetTypeName(dbParameter),rawAdoDbParameter.Precision, rawAdoDbParameter.Scale, rawAdoDbParameter.Position);
                    usedDbParam.Add(dbParameter);
                }
                else
                {
                    // A return-value argument becomes an int return parameter, named after the
                    // argument or, when unnamed, after the schema parameter count, e.g.
                    // 'parameter_xx_ps_return_3' for three.
                    var name = parameter.Name;
                    if (string.IsNullOrWhiteSpace(name))
                        name = $"parameter_xx_ps_return_{dbParameters.Count}";
                    adoDbParameter = new AdoDbParameter(helper.GenerateParameterName(name), null, typeof(int),
                        ParameterDirection.ReturnValue);
                }

                mergedParameters.Add(adoDbParameter);
            }

            // Schema parameters beyond the last non-return argument go to MergeNotMatchParamter,
            // e.g. a trailing output parameter the call omitted.
            var argumentCount = procedureParameters.Count(p => p.Direction != ParameterDirection.ReturnValue);
            if (dbParameters.Count > argumentCount)
            {
                MergeNotMatchParamter(argumentCount, dbParameters, usedDbParam, mergedParameters);
            }
        }
        else
        {
            foreach (IAdoDbParameter dbParameter in dbParameters)
            {
                // With no arguments, an overloaded procedure outside RPC rejects any schema that
                // has an input parameter; otherwise every schema parameter is taken as declared.
                if (!isRpc & hasMultiSchema && dbParameter.Direction == ParameterDirection.Input)
                    return false;

                ConfigDbParm(dbParameter);
                mergedParameters.Add(dbParameter);
            }

            if (IsNeedAppendReturnParameter)
            {
                // The appended return parameter is named from the parameter count, e.g. 'P3' is
                // passed to GenerateParameterName after three schema parameters.
                var prefix = $"P{dbParameters.Count}";
                AdoDbParameter adoDbParameter = new AdoDbParameter(helper.GenerateParameterName(prefix),
                    null, typeof(int), ParameterDirection.ReturnValue);
                mergedParameters.Add(adoDbParameter);
            }
        }

        return true;
    }

    protected virtual IReadOnlyList<IAdoDbParameter> GetValidDbParameter(IReadOnlyList<IAdoDbParameter> dbParameters)
    {
        return dbParameters;
    }

    protected virtual void MergeNotMatchParamter(int startIndex, IReadOnlyList<IAdoDbParameter> dbParameters, IList<IAdoDbParameter> usedParameter, IList<IAdoDbParameter> mergedParameters)
    {
        // Starts at the first position not covered by an argument and skips parameters already
        // used or of input direction, so only output-style parameters are appended.
        for (int i = startIndex; i < dbParameters.Count; i++)
        {
            if (usedParameter.Contains(dbParameters[i])) continue;
            if (dbParameters[i].Direction == ParameterDirection.Input) continue;
            ConfigDbParm(dbParameters[i]);
            mergedParameters.Add(dbParameters[i]);
        }
    }

    protected virtual bool TryGetSpecialProcedureInfo(RoutineSyntaxTokenizer tokenizer,
        IReadOnlyList<ProcedureSchema> schemas, out ProcedureInfo? procedureInfo)
    {
        procedureInfo = null;
        return false;
    }

    private bool TryGetProcedureInfo(IReadOnlyList<ProcedureSchema> paramSchemas,
        RoutineSyntaxTokenizer tokenizer, ISqlGenerationHelper helper, bool isRpc,
        object[] parameters, out ProcedureInfo procedureInfo)
    {
        // Raw SQL statements merge through the raw-parameter path. Other calls first count output
        // parameters toward the overload match, then retry without them, so values supplied only
        // for inputs can still select an overload.
        IReadOnlyList<KeyValuePair<ParameterType, ParamValue>> procedureParameters = tokenizer.GetProcedureParameters();
        var procedureName = tokenizer.GetProcedureName();
        if (tokenizer.StatementType == SqlStatementType.SqlRaw)
            procedureInfo = GetProcedureInfo(tokenizer.RawParameters, helper, paramSchemas,
                procedureParameters);
        else
        {
            procedureInfo = GetProcedureInfo(procedureName, tokenizer.RawParameters, isRpc, true,
                    parameters, helper, paramSchemas, procedureParameters)
                            ?? GetProcedureInfo(procedureName, tokenizer.RawParameters, isRpc, false, parameters,
                                helper, paramSchemas, procedureParameters);
        }

        return procedureInfo != null;
    }

    private ProcedureInfo? GetProcedureInfo(string procedureName, string rawParameter,
        bool isRpc, bool includeOutputParameter, object[] parameters, ISqlGenerationHelper helper,
        IReadOnlyList<ProcedureSchema> paramSchemas, IReadOnlyList<KeyValuePair<ParameterType, ParamValue>> procedureParameters)
    {
        ProcedureInfo? matchProcedureInfo = null;
        List<ParamValue> paramValues = procedureParameters.Select(m => m.Value).ToList();
        var hasMultiSchema = paramSchemas.Count > 1;
        foreach (ProcedureSchema schema in paramSchemas)
        {
            // Parameters with a blank name or no CLR type are dropped before merging.
            List<IAdoDbParameter> validParam = schema.Parameters
                .Where(m => !string.IsNullOrWhiteSpace(m.ParameterName) && m.ClrType != null)
                .ToList();
            // With overloads, a schema is skipped unless its non-return parameters (non-output
            // too, on the second pass) equal the supplied values in number and pass IsSchemaMatch;
            // a single schema skips this check.
            if (hasMultiSchema)
            {
                List<IAdoDbParameter> inputParameters = includeOutputParameter
                    ? schema.Parameters.Where(m => m.Direction != ParameterDirection.ReturnValue).ToList()
                    : schema.Parameters.Where(m =>
                                m.Direction != ParameterDirection.ReturnValue
                                && m.Direction != ParameterDirection.Output)
                        .ToList();

                var paramTypeMatch = false;
                if (inputParameters.Count == parameters.Length)
                    paramTypeMatch = IsSchemaMatch(inputParameters, parameters);

                if (!paramTypeMatch)
                    continue;
            }

            // The tokenizer's parameter values are merged; IsOverload records whether the
            // procedure had more than one schema.
            if (TryMergeProcedureParameters(procedureName, isRpc, hasMultiSchema, paramValues, validParam, helper, out List<IAdoDbParameter> mergedParameters))
                return new ProcedureInfo(procedureParameters, mergedParameters, schema, SqlStatementType.Procedure, rawParameter, hasMultiSchema);
        }

        return matchProcedureInfo;
    }

    private ProcedureInfo? GetProcedureInfo(string rawParameter, ISqlGenerationHelper helper,
        IReadOnlyList<ProcedureSchema> paramSchemas,
        IReadOnlyList<KeyValuePair<ParameterType, ParamValue>> procedureParameters)
    {
        // The first schema whose parameters TryMergeRawParameters can merge with the raw text
        // wins, and the rewritten raw parameter text is stored.
        foreach (ProcedureSchema schema in paramSchemas)
        {
            List<IAdoDbParameter> validParam = schema.Parameters
                .Where(m => !string.IsNullOrWhiteSpace(m.ParameterName) && m.ClrType != null)
                .ToList();
            if (TryMergeRawParameters(rawParameter, procedureParameters, validParam, helper, out var newRawParameters, out IReadOnlyList<IAdoDbParameter>? mergedParameters))
                return new ProcedureInfo(procedureParameters, mergedParameters, schema, SqlStatementType.SqlRaw, newRawParameters, paramSchemas.Count > 1);
        }

        return null;
    }
}
