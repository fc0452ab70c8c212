/*
 * Resolves SQL text that calls a database function into a ProcedureInfo by pairing the arguments
 * parsed from the text with the parameter schemas read for that function name. TryParse and
 * TryParseAsync differ only in how the schema is fetched, and both pass the tokenizer and schema
 * list to ParseFunctionParameter. When several overloads share the name, one of the two
 * GetMatchProcedureInfo searches tries the schemas in turn. CreateFunctionInfo tests each
 * candidate, and a null result means the merge failed. TryMergeFunctionParameters builds the bound
 * parameter list, matching parsed arguments to schema parameters by name or by position.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace RalmeLia.Data;

/// <summary>
/// Function syntax parser.
/// </summary>
internal abstract class FunctionSyntaxParser : RoutineSyntaxParser
{
    public FunctionSyntaxParser(DataContext dataContext)
        : base(dataContext)
    {
    }

    /// <summary>
    /// Check value of property is need append with included return parameter.
    /// </summary>
    protected override bool IsNeedAppendReturnParameter => true;

    /// <summary>
    /// Try parse the function schema.
    /// </summary>
    public override bool TryParse(string sqlText, bool isRpc, ISqlGenerationHelper helper, object?[]? parameters, out ProcedureInfo? procedureInfo)
    {
        // The procedure name read from the text is the lookup key; an empty schema list makes
        // ParseFunctionParameter return null, so TryParse returns false.
        var tokenizer = this.GetSqlSyntaxTokenizer(sqlText, helper);
        var procedureName = tokenizer.GetProcedureName();
        var schemas = _dataContext.AdoDbSchemaProvider.GetFunctionParameterSchema(procedureName);
        procedureInfo = this.ParseFunctionParameter(tokenizer, schemas, helper, isRpc, parameters);
        return procedureInfo != null;
    }

    /// <summary>
    /// Try parse the function schema async.
    /// </summary>
    public override async Task<ProcedureInfo?> TryParseAsync(string sqlText, bool isRpc, ISqlGenerationHelper helper, object?[]? parameters, CancellationToken cancellationToken)
    {
        var tokenizer = this.GetSqlSyntaxTokenizer(sqlText, helper);
        var procedureName = tokenizer.GetProcedureName();
        var schemas = await _dataContext.AdoDbSchemaProvider.GetFunctionParameterSchemaAsync(procedureName, cancellationToken);
        return this.ParseFunctionParameter(tokenizer, schemas, helper, isRpc, parameters);
    }

    /// <summary>
    /// With no schema this returns null, and with exactly one schema that schema is used without an
    /// overload search. With several, the search used depends on whether argument values were
    /// supplied.
    /// </summary>
    protected ProcedureInfo? ParseFunctionParameter(
        RoutineSyntaxTokenizer tokenizer,
        IReadOnlyList<ProcedureSchema> schemas,
        ISqlGenerationHelper helper,
        bool isRpc,
        object?[]? parameters)
    {
        var parsedParameters = tokenizer.GetProcedureParameters();
        ProcedureInfo? procedureInfo;

        if (schemas.Count <= 1)
        {
            var schema = schemas.FirstOrDefault();
            if (schema is null)
            {
                return null;
            }

            procedureInfo = this.CreateFunctionInfo(parsedParameters, tokenizer.RawParameters, tokenizer.StatementType, schema, helper, false);
        }
        else
        {
            // With several overloads, the value-aware search runs whenever parameters is non-null,
            // except for a non-RPC call whose value count differs from the parsed argument count.
            // For example, 3 values against 2 parsed arguments in a non-RPC call falls back to the
            // count-based search.
            if (!isRpc && parameters is not null)
            {
                if (parameters.Length != parsedParameters.Count)
                {
                    procedureInfo = this.GetMatchProcedureInfo(schemas, parsedParameters, tokenizer.RawParameters, tokenizer.StatementType, helper);
                }
                else
                {
                    procedureInfo = this.GetMatchProcedureInfo(schemas, parsedParameters, tokenizer.RawParameters, tokenizer.StatementType, helper, parameters);
                }
            }
            else
            {
                procedureInfo = parameters is null
                    ? this.GetMatchProcedureInfo(schemas, parsedParameters, tokenizer.RawParameters, tokenizer.StatementType, helper)
                    : this.GetMatchProcedureInfo(schemas, parsedParameters, tokenizer.RawParameters, tokenizer.StatementType, helper, parameters);
            }
        }

        return procedureInfo;
    }

    /// <summary>
    /// Each parsed argument not marked ReturnValue is paired with a schema parameter, by name if it
    /// has one and otherwise by the same index in dbParameters. Its value is then converted to that
    /// parameter's CLR type. An unknown name, or an index past the schema list, returns false, and
    /// CreateFunctionInfo then rejects this schema.
    /// </summary>
    protected virtual bool TryMergeFunctionParameters(string procedureName, IReadOnlyList<ParamValue> procedureParameters, IReadOnlyList<IAdoDbParameter> dbParameters, ISqlGenerationHelper helper, out IReadOnlyList<IAdoDbParameter> mergedParameters)
    {
        var mergedList = new List<IAdoDbParameter>();
        mergedParameters = mergedList;
        // Keys drop the first character of each schema name and ignore case. Schema entries with
        // no name or no ClrType are left out of the map but can still be reached by position.
        var dbParameterMap = dbParameters
            .Where(m => !string.IsNullOrWhiteSpace(m.ParameterName) && m.ClrType != null)
         .ToDictionary(x => x.ParameterName.Substring(1), x => x, StringComparer.OrdinalIgnoreCase);
        var matchList = new List<IAdoDbParameter>();

        if (procedureParameters.Count > 0)
        {
            for (var i = 0; i < procedureParameters.Count; i++)
            {
                var parsedParameter = procedureParameters[i];
                if (parsedParameter.Direction == ParameterDirection.ReturnValue)
                {
                    continue;
                }

                IAdoDbParameter schemaParameter;
                if (string.IsNullOrWhiteSpace(parsedParameter.Name))
                {
                    if (i < dbParameters.Count)
                    {
                        schemaParameter = dbParameters[i];
                    }
                    else
                    {
                        return false;
                    }
                }
                else if (!dbParameterMap.TryGetValue(parsedParameter.Name, out schemaParameter!))
                {
                    return false;
                }

                var parmaeterValue = this.ChangeValueType(parsedParameter.Value, schemaParameter!.ClrType, schemaParameter.TypeName);

                // Schema parameters must be AdoDbParameter instances here or the cast throws;
                // precision, scale and position are copied onto a new parameter that carries the
                // converted value.
                var schemaAdoParameter = (AdoDbParameter)schemaParameter;
                var adoDbPameter = new AdoDbParameter(schemaParameter.ParameterName, parmaeterValue, schemaParameter.ClrType, schemaParameter.Direction, GetTypeName(schemaParameter), schemaAdoParameter.Precision, schemaAdoParameter.Scale, schemaAdoParameter.Position);

                matchList.Add(schemaParameter);
                mergedList.Add(adoDbPameter);
            }

            // Schema parameters past the parsed count that were not matched and are not plain
            // inputs are configured and appended. Example: schema [a, b, ret] with two unnamed
            // arguments maps them to a and b, then adds ret from index 2.
            if (dbParameters.Count > procedureParameters.Count)
            {
                for (var i = procedureParameters.Count; i < dbParameters.Count; i++)
                {
                    if (!matchList.Contains(dbParameters[i]) && dbParameters[i].Direction != ParameterDirection.Input)
                    {
                        this.ConfigDbParm(dbParameters[i]);
                        mergedList.Add(dbParameters[i]);
                    }
                }
            }
        }
        else
        {
            // With no parsed arguments, every schema parameter, inputs included, is configured and
            // passed through.
            foreach (var item in dbParameters)
            {
                this.ConfigDbParm(item);
                mergedList.Add(item);
            }
        }

        return true;
    }

    /// <summary>
    /// Raw SQL statements go through the inherited TryMergeRawParameters, which also yields the SQL
    /// to run. Other statements use TryMergeFunctionParameters with an empty SQL string. A failed
    /// merge gives null.
    /// </summary>
    protected ProcedureInfo? CreateFunctionInfo(
       IReadOnlyList<KeyValuePair<ParameterType, ParamValue>> parsedParameters,
       string parsedRawParameters,
       SqlStatementType statementType,
       ProcedureSchema schema,
       ISqlGenerationHelper helper,
       bool isOverload)
    {
        ProcedureInfo? procedureInfo = null;
        var sqlParameters = parsedParameters.Select(m => m.Value).ToList();
        if (statementType == SqlStatementType.SqlRaw)
        {
            if (this.TryMergeRawParameters(parsedRawParameters, parsedParameters, schema.Parameters, helper, out var sql, out var parsedAdoDbParms))
            {
                procedureInfo = new ProcedureInfo(parsedParameters, parsedAdoDbParms, schema, SqlStatementType.SqlRaw, sql, isOverload);
            }
        }
        else if (this.TryMergeFunctionParameters(schema.Name, sqlParameters, schema.Parameters, helper, out var procedureParameters))
        {
            procedureInfo = new ProcedureInfo(parsedParameters, procedureParameters, schema, SqlStatementType.Function, string.Empty, isOverload);
        }

        return procedureInfo;
    }

    /// <summary>
    /// Schemas are walked in order. The first one wins if its named non-return parameters equal the
    /// value count, it passes IsSchemaMatch, and its merge succeeds. A schema with no such
    /// parameters, given zero values, is returned at once, even if its merge fails.
    /// </summary>
    private ProcedureInfo? GetMatchProcedureInfo(IReadOnlyList<ProcedureSchema> schemas, IReadOnlyList<KeyValuePair<ParameterType, ParamValue>> parsedParameters, string parsedRawParameters, SqlStatementType statementType, ISqlGenerationHelper helper, object?[]? parameters)
    {
        ProcedureSchema? firstSchema = null;
        var schemaMatches = schemas.Where(m => m.Parameters.Count(p => p.Direction != ParameterDirection.ReturnValue) == parameters!.Length);
        var isOverloadFunc = schemas.Count > 1;
        foreach (var item in schemas)
        {
            var dbParms = item.Parameters.Where(p => !string.IsNullOrWhiteSpace(p.ParameterName) && p.Direction != ParameterDirection.ReturnValue).ToList();
            if (dbParms.Count == parameters!.Length)
            {
                if (dbParms.Count < 1)
                {
                    return this.CreateFunctionInfo(parsedParameters, parsedRawParameters, statementType, item, helper, isOverloadFunc);
                }
                else if (IsSchemaMatch(dbParms, parameters))
                {
                    var result = this.CreateFunctionInfo(parsedParameters, parsedRawParameters, statementType, item, helper, isOverloadFunc);
                    if (result != null)
                    {
                        return result;
                    }
                }
            }
        }

        // In the fallback, the first schema whose non-return parameters are all named and match
        // the value count is used, and its result is returned even when it is null.
        firstSchema = schemaMatches.FirstOrDefault(m => m.Parameters.Count(p => !string.IsNullOrWhiteSpace(p.ParameterName) && p.Direction != ParameterDirection.ReturnValue) == parameters!.Length);
        if (firstSchema != null)
        {
            return this.CreateFunctionInfo(parsedParameters, parsedRawParameters, statementType, firstSchema, helper, isOverloadFunc);
        }

        return null;
    }

    /// <summary>
    /// Schemas whose total parameter count, return value included, equals the parsed argument count
    /// are tried first, then all the others in order; the first successful merge wins.
    /// </summary>
    private ProcedureInfo? GetMatchProcedureInfo(IReadOnlyList<ProcedureSchema> schemas, IReadOnlyList<KeyValuePair<ParameterType, ParamValue>> parsedParameters, string parsedRawParameters, SqlStatementType statementType, ISqlGenerationHelper helper)
    {
        var schemaCountMatches = schemas.Where(m => m.Parameters.Count == parsedParameters.Count);
        var isOverloadFunc = schemas.Count > 1;

        foreach (var item in schemaCountMatches)
        {
            var result = this.CreateFunctionInfo(parsedParameters, parsedRawParameters, statementType, item, helper, isOverloadFunc);
            if (result != null)
            {
                return result;
            }
        }

        foreach (var item in schemas.Where(m => m.Parameters.Count != parsedParameters.Count))
        {
            var result = this.CreateFunctionInfo(parsedParameters, parsedRawParameters, statementType, item, helper, isOverloadFunc);
            if (result != null)
            {
                return result;
            }
        }

        return null;
    }
}
