/*
 * Resolves a SQL call text to a database function and matches its arguments to the parameters the
 * schema provider reports for that function. TryParse and TryParseAsync tokenize the text, fetch
 * every parameter schema under the function's name, and pass them to ParseFunctionParameter.
 * ParseFunctionParameter picks among overloads and calls CreateFunctionInfo for each candidate.
 * CreateFunctionInfo sends raw SQL to the base class's raw merge and other statements to
 * TryMergeFunctionParameters. A ProcedureInfo is built only when a merge succeeds; otherwise the
 * result is null.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace RalmeLia.Data
{
    internal abstract class FunctionSchemaParser : RoutineSchemaParser
    {
        public FunctionSchemaParser(DataContext dataContext)
            : base(dataContext)
        {
        }

        protected override bool IsNeedAppendReturnParameter => true;

        public override bool TryParse(string sqlText, bool isRpc, ISqlGenerationHelper helper, out ProcedureInfo procedureInfo)
        {
            // The same tokenizer instance is used for the name lookup and later for the arguments,
            // so each parse gets its own tokenizer.
            var tokenizer = GetSqlSyntaxTokenizer(sqlText, helper);
            var procedureName = tokenizer.GetProcedureName();
            var paramSchemas = _dataContext.AdoDbSchemaProvider.GetFunctionParameterSchema(procedureName);
            procedureInfo = ParseFunctionParameter(tokenizer, paramSchemas, helper);
            // A null result means no schema accepted the arguments, and the method reports false.
            return procedureInfo != null;
        }

        public override async Task<ProcedureInfo> TryParseAsync(string sqlText, bool isRpc, ISqlGenerationHelper helper, CancellationToken cancellationToken)
        {
            var tokenizer = GetSqlSyntaxTokenizer(sqlText, helper);
            var procedureName = tokenizer.GetProcedureName();
            var procedureSchemas = await _dataContext.AdoDbSchemaProvider.GetFunctionParameterSchemaAsync(procedureName, cancellationToken);
            // The async form has no bool result, so failure shows only as a null ProcedureInfo.
            return ParseFunctionParameter(tokenizer, procedureSchemas, helper);
        }

        /// <summary>
        /// Returns the first ProcedureInfo that a candidate schema yields, or null. With no schemas
        /// at all, nothing matches and the result is null.
        /// </summary>
        protected virtual ProcedureInfo ParseFunctionParameter(ProcedureSyntaxTokenizer tokenizer,
            IReadOnlyList<ProcedureSchema> schemas, ISqlGenerationHelper helper)
        {
            var parsedParameters = tokenizer.GetProcedureParameters();
            ProcedureInfo procedureInfo = null;
            // With a single schema there is nothing to choose between, so its merge result is
            // returned as is, even when that result is null.
            if (schemas.Count == 1)
            {
                var procedureSchema = schemas.FirstOrDefault();
                procedureInfo = CreateFunctionInfo(tokenizer, parsedParameters, procedureSchema, helper);
                return procedureInfo;
            }

            // 带缺省值的参数可能导致参数多匹配，这时通过简单粗暴的参数个数判断
            var procedureSchemaWithOutDefault = schemas.FirstOrDefault(m => m.Parameters.Count == parsedParameters.Count);
            // Example: for a call with 2 arguments and overloads of 2 and 3 parameters, the
            // 2-parameter schema is tried first.
            if (procedureSchemaWithOutDefault != null)
            {
                procedureInfo = CreateFunctionInfo(tokenizer, parsedParameters, procedureSchemaWithOutDefault, helper);
                if (procedureInfo != null) return procedureInfo;
            }

            var procedureSchemaWithDefault = schemas.Where(m => m.Parameters.Count != parsedParameters.Count);
            // The remaining schemas are tried in the order the provider returned them, and the
            // first successful merge stops the loop.
            foreach (var schema in procedureSchemaWithDefault)
            {
                procedureInfo = CreateFunctionInfo(tokenizer, parsedParameters, schema, helper);
                if (procedureInfo != null) break;
            }

            return procedureInfo;
        }

        /// <summary>
        /// Builds the parameter list for a function call from the parsed argument values. Each
        /// value is converted to the CLR type of its matched database parameter. Arguments marked
        /// ReturnValue are skipped and do not appear in the merged list. Returns false when any
        /// argument can't be matched.
        /// </summary>
        protected virtual bool TryMergeFunctionParameters(string procedureName, IReadOnlyList<ParamValue> procedureParameters,
            IReadOnlyList<IAdoDbParameter> dbParameters, ISqlGenerationHelper helper, out IReadOnlyList<IAdoDbParameter> mergedParameters)
        {
            var mergedList = new List<IAdoDbParameter>();
            mergedParameters = mergedList;
            // Keys drop the first character of each name, so "@id" is stored as "id" and matches
            // case-insensitively. Parameters with a blank name or no CLR type are left out.
            // ToDictionary throws if two stripped names collide.
            var dictDbParameter = dbParameters.Where(m => !string.IsNullOrWhiteSpace(m.ParameterName) && m.ClrType != null)
                .ToDictionary(x => x.ParameterName.Substring(1), x => x, StringComparer.OrdinalIgnoreCase);
            var usedParameter = new List<IAdoDbParameter>();
            if (procedureParameters.Count > 0)
            {
                for (var i = 0; i < procedureParameters.Count; i++)
                {
                    IAdoDbParameter mergedParameter;
                    var param = procedureParameters[i];
                    if (param.Direction != ParameterDirection.ReturnValue)
                    {
                        IAdoDbParameter parameter;
                        // An unnamed argument is matched by its position in the unfiltered
                        // dbParameters list. A named argument is matched through the dictionary.
                        if (string.IsNullOrWhiteSpace(param.Name))
                        {
                            if (i < dbParameters.Count)
                                parameter = dbParameters[i];
                            else
                                return false;
                        }
                        else if (!dictDbParameter.TryGetValue(param.Name, out parameter))
                        {
                            return false;
                        }

                        var typedValue = ChangeValueType(param.Value, parameter.ClrType);
                        // The cast requires every matched parameter to be an AdoDbParameter,
                        // because its Position is carried over.
                        mergedParameter = new AdoDbParameter(parameter.ParameterName, typedValue, parameter.ClrType,
                            parameter.Direction, null, 0, 0, ((AdoDbParameter)parameter).Position);
                        usedParameter.Add(parameter);
                        mergedList.Add(mergedParameter);
                    }
                }

                // Trailing database parameters past the argument count are added only if they were
                // not already matched and are not Input, such as outputs.
                if (dbParameters.Count > procedureParameters.Count)
                {
                    for (var i = procedureParameters.Count; i < dbParameters.Count; i++)
                    {
                        if (!usedParameter.Contains(dbParameters[i]) && dbParameters[i].Direction != ParameterDirection.Input)
                            mergedList.Add(dbParameters[i]);
                    }
                }
            }
            else
            {
                // With no arguments, every database parameter is passed through unchanged.
                foreach (var parameter in dbParameters) mergedList.Add(parameter);
            }

            return true;
        }

        protected ProcedureInfo CreateFunctionInfo(ProcedureSyntaxTokenizer tokenizer,
            IReadOnlyList<KeyValuePair<ParameterType, ParamValue>> parsedParameters, ProcedureSchema schema, ISqlGenerationHelper helper)
        {
            ProcedureInfo procedureInfo = null;
            var paramValues = parsedParameters.Select(m => m.Value).ToList();

            // For raw SQL, the raw parameter text comes from the base merge. Function calls record
            // an empty string for it instead.
            if (tokenizer.StatementType == SqlStatementType.SqlRaw)
            {
                if (TryMergeRawParameters(tokenizer.RawParameters, parsedParameters, schema.Parameters, helper, out var rawParameters,
                        out var mergedParameters))
                    procedureInfo = new ProcedureInfo(parsedParameters, mergedParameters, schema, SqlStatementType.SqlRaw, rawParameters);
            }
            else
            {
                if (TryMergeFunctionParameters(schema.Name, paramValues, schema.Parameters, helper, out var mergedParameters))
                    procedureInfo = new ProcedureInfo(parsedParameters, mergedParameters, schema, SqlStatementType.Function, string.Empty);
            }

            return procedureInfo;
        }
    }
}
