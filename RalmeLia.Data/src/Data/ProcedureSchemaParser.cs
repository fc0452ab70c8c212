/*
 * Resolves a SQL call text to a stored procedure and builds its merged parameter list. TryParse
 * and TryParseAsync fetch every schema registered under the procedure name. TryGetProcedureInfo
 * then tries them in order until one merges. If none does, the TryGetSpecialProcedureInfo hook is
 * consulted, and by default it finds nothing. For non-raw statements, the merge matches arguments
 * by name or position and converts them to the parameter types. It also inserts return-value
 * parameters and appends leftover output parameters. Subclasses can change the merge through the
 * virtual members GetValidDbParameter, MergeNotMatchParamter and TryMergeProcedureParameters.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace RalmeLia.Data
{
    internal abstract class ProcedureSchemaParser : RoutineSchemaParser
    {
        public ProcedureSchemaParser(DataContext dataContext)
            : base(dataContext)
        {
        }

        protected override bool IsNeedAppendReturnParameter => true;

        public override bool TryParse(string sqlText, bool isRpc, ISqlGenerationHelper helper, out ProcedureInfo procedureInfo)
        {
            var tokenizer = GetSqlSyntaxTokenizer(sqlText, helper);
            var procedureName = tokenizer.GetProcedureName();
            var paramSchemas = _dataContext.AdoDbSchemaProvider.GetProcedureParameterSchema(procedureName);
            var tryGetResult = TryGetProcedureInfo(paramSchemas, tokenizer, helper, isRpc, out procedureInfo);
            // The special hook runs only after every schema has failed the normal merge.
            if (!tryGetResult) tryGetResult = TryGetSpecialProcedureInfo(tokenizer, paramSchemas, out procedureInfo);
            return tryGetResult;
        }

        public override async Task<ProcedureInfo> TryParseAsync(string sqlText, bool isRpc, ISqlGenerationHelper helper, CancellationToken cancellationToken)
        {
            var tokenizer = GetSqlSyntaxTokenizer(sqlText, helper);
            var procedureName = tokenizer.GetProcedureName();
            var paramSchemas = await _dataContext.AdoDbSchemaProvider.GetProcedureParameterSchemaAsync(procedureName, cancellationToken);

            TryGetProcedureInfo(paramSchemas, tokenizer, helper, isRpc, out var procedureInfo);
            // The async path tests for a null result rather than a bool, with the same fallback
            // order.
            if (procedureInfo == null) TryGetSpecialProcedureInfo(tokenizer, paramSchemas, out procedureInfo);

            return procedureInfo;
        }

        /// <summary>
        /// Returns false as soon as an argument has no matching parameter. In that case the partly
        /// filled list must not be used. An argument marked ReturnValue becomes a new int
        /// ReturnValue parameter with position -1, named by the helper, and is not matched against
        /// the schema.
        /// </summary>
        protected virtual bool TryMergeProcedureParameters(string procedureName, bool isRpc, bool hasMultiSchema, IReadOnlyList<ParamValue> procedureParameters,
            IReadOnlyList<IAdoDbParameter> dbParameters, ISqlGenerationHelper helper, out List<IAdoDbParameter> mergedParameters)
        {
            mergedParameters = new List<IAdoDbParameter>();
            // Both positional matching and the name dictionary use this filtered list. Names drop
            // their first character, so "@id" is keyed as "id".
            var validDbParameters = GetValidDbParameter(dbParameters);
            var dictDbParameter = validDbParameters.ToDictionary(x => x.ParameterName.Substring(1), x => x, StringComparer.OrdinalIgnoreCase);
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
                        if (string.IsNullOrWhiteSpace(param.Name))
                        {
                            if (i < validDbParameters.Count)
                                parameter = validDbParameters[i];
                            else
                                return false;
                        }
                        else if (!dictDbParameter.TryGetValue(param.Name, out parameter))
                        {
                            return false;
                        }

                        var typedValue = ChangeValueType(param.Value, parameter.ClrType);
                        mergedParameter = new AdoDbParameter(parameter.ParameterName, typedValue, parameter.ClrType,
                            parameter.Direction, null, 0, 0, ((AdoDbParameter)parameter).Position);
                        usedParameter.Add(parameter);
                    }
                    else
                    {
                        mergedParameter = new AdoDbParameter(helper.GenerateParameterName(param.Name), null, typeof(int),
                            ParameterDirection.ReturnValue, null, 0, 0, -1);
                    }

                    mergedParameters.Add(mergedParameter);
                }

                // Return-value entries are excluded from the count, so leftover outputs are taken
                // from the right index. Example: the arguments (x, y, ReturnValue) give 2, and
                // schema parameters from index 2 onward are considered.
                var argumentCount = procedureParameters.Count(p => p.Direction != ParameterDirection.ReturnValue);
                if (dbParameters.Count > argumentCount)
                {
                    MergeNotMatchParamter(argumentCount, dbParameters, usedParameter, mergedParameters);
                }
            }
            else
            {
                foreach (var parameter in dbParameters)
                {
                    // When the procedure has overloads and this is not an RPC call, a no-argument
                    // call rejects any schema that has Input parameters. This lets a parameterless
                    // overload be chosen.
                    if (!isRpc & hasMultiSchema && parameter.Direction == ParameterDirection.Input)
                    {
                        return false;
                    }

                    mergedParameters.Add(parameter);
                }

                // 补充返回值
                if (IsNeedAppendReturnParameter)
                {
                    // The name is built from the parameter count. With 3 schema parameters, "P3"
                    // is passed to the helper.
                    var returnValParam = new AdoDbParameter(helper.GenerateParameterName("P" + dbParameters.Count), null,
                        typeof(int), ParameterDirection.ReturnValue);
                    mergedParameters.Add(returnValParam);
                }
            }

            return true;
        }

        /// <summary>
        /// Hook for narrowing the parameters used in matching. By default it returns the list
        /// unchanged.
        /// </summary>
        protected virtual IReadOnlyList<IAdoDbParameter> GetValidDbParameter(IReadOnlyList<IAdoDbParameter> dbParameters)
        {
            return dbParameters;
        }

        /// <summary>
        /// Appends parameters from startIndex onward that no argument matched and that are not
        /// Input, such as Output, InputOutput or ReturnValue. Example: 2 arguments with the schema
        /// (a, b, c out) append c.
        /// </summary>
        protected virtual void MergeNotMatchParamter(int startIndex, IReadOnlyList<IAdoDbParameter> dbParameters, IList<IAdoDbParameter> usedParameter, IList<IAdoDbParameter> mergedParameters)
        {
            for (var i = startIndex; i < dbParameters.Count; i++)
            {
                if (!usedParameter.Contains(dbParameters[i]) && dbParameters[i].Direction != ParameterDirection.Input)
                    mergedParameters.Add(dbParameters[i]);
            }
        }

        /// <summary>
        /// Fallback hook for procedures that the normal merge can't resolve. By default it yields
        /// nothing and returns false.
        /// </summary>
        protected virtual bool TryGetSpecialProcedureInfo(ProcedureSyntaxTokenizer tokenizer, IReadOnlyList<ProcedureSchema> schemas, out ProcedureInfo procedureInfo)
        {
            procedureInfo = null;
            return false;
        }

        private bool TryGetProcedureInfo(IReadOnlyList<ProcedureSchema> paramSchemas, ProcedureSyntaxTokenizer tokenizer, ISqlGenerationHelper helper, bool isRpc,
            out ProcedureInfo procedureInfo)
        {
            var mergeResult = false;
            procedureInfo = null;
            var parsedParameters = tokenizer.GetProcedureParameters();
            var paramValues = parsedParameters.Select(m => m.Value).ToList();
            var procedureName = tokenizer.GetProcedureName();
            // Passed into both the merge and the ProcedureInfo, so later steps know that overloads
            // exist.
            var hasMultiSchema = paramSchemas.Count > 1;

            foreach (var schema in paramSchemas)
            {
                // Only parameters with a name and a CLR type take part in matching for this
                // schema.
                var validSchemaParameters = schema.Parameters.Where(m => !string.IsNullOrWhiteSpace(m.ParameterName) && m.ClrType != null).ToList();
                if (tokenizer.StatementType == SqlStatementType.SqlRaw)
                {
                    mergeResult = TryMergeRawParameters(tokenizer.RawParameters, parsedParameters, validSchemaParameters, helper, out var rawParameters,
                        out var mergedParameters);
                    // A failed raw merge moves on to the next schema. The first schema that merges
                    // ends the loop.
                    if (!mergeResult) continue;
                    procedureInfo = new ProcedureInfo(parsedParameters, mergedParameters, schema, SqlStatementType.SqlRaw, rawParameters, hasMultiSchema);
                    break;
                }

                if (TryMergeProcedureParameters(procedureName, isRpc, hasMultiSchema, paramValues, validSchemaParameters, helper,
                        out var mergedAdoParameters))
                {
                    procedureInfo = new ProcedureInfo(parsedParameters, mergedAdoParameters, schema, SqlStatementType.Procedure, tokenizer.RawParameters, hasMultiSchema);
                    mergeResult = true;
                    break;
                }
            }

            return mergeResult;
        }
    }
}
