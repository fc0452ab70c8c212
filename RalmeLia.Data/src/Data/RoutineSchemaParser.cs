/*
 * Provides the shared base for routine parsers that turn SQL text into a ProcedureInfo; derived
 * classes supply TryParse and TryParseAsync and can swap the tokenizer or override
 * BuildRawParameter. TryMergeRawParameters pairs the arguments from
 * ProcedureSyntaxTokenizer.GetProcedureParameters with the caller's database parameters and builds
 * a renumbered list named P0, P1 and onward, adding one parameter per "?" inside a raw argument.
 * ChangeValueType converts argument values to each matched parameter's CLR type along the way.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace RalmeLia.Data
{
    internal abstract class RoutineSchemaParser
    {
        protected readonly DataContext _dataContext;

        public RoutineSchemaParser(DataContext dataContext)
        {
            _dataContext = dataContext;
        }

        public abstract bool TryParse(string sqlText, bool isRpc, ISqlGenerationHelper helper, out ProcedureInfo procedureInfo);

        public abstract Task<ProcedureInfo> TryParseAsync(string sqlText, bool isRpc, ISqlGenerationHelper helper, CancellationToken cancellationToken);

        /// <summary>
        /// Virtual so a derived parser can return a tokenizer subclass with its own keyword or
        /// value handling.
        /// </summary>
        protected virtual ProcedureSyntaxTokenizer GetSqlSyntaxTokenizer(string sqlText, ISqlGenerationHelper helper)
        {
            return new ProcedureSyntaxTokenizer(sqlText, helper);
        }

        protected virtual bool IsNeedAppendReturnParameter => true;

        /// <summary>
        /// Returns false, leaving mergedParameters partly filled, as soon as an argument names a
        /// parameter that dbParameters lacks or an unnamed argument has no database parameter at
        /// its index. Literal Value arguments produce no parameter; each Raw argument yields one
        /// input parameter per "?" in its text; every other argument takes type and direction from
        /// its matched database parameter.
        /// </summary>
        protected bool TryMergeRawParameters(string rawParameters, IReadOnlyList<KeyValuePair<ParameterType, ParamValue>> procedureParameters,
                IReadOnlyList<IAdoDbParameter> dbParameters, ISqlGenerationHelper helper, out string mergedRawParameters, out IReadOnlyList<IAdoDbParameter> mergedParameters)
        {
            mergedRawParameters = rawParameters;
            mergedParameters = new List<IAdoDbParameter>();

            // Keys drop the first character of each ParameterName and ignore case, so "@Id" is
            // found as "id"; two names equal apart from case make ToDictionary throw.
            var dicParam = dbParameters.ToDictionary(x => x.ParameterName.Substring(1), x => x, StringComparer.OrdinalIgnoreCase);

            List<IAdoDbParameter> unbindParameters = new List<IAdoDbParameter>();

            // Counts the extra parameters raw arguments added beyond one and shifts later matched
            // positions by it; a raw argument with three "?" adds 2, one with none adds nothing.
            int indexMove = 0;

            for (int index = 0; index < procedureParameters.Count; index++)
            {
                var procedureParameter = procedureParameters[index];
                var paramValue = procedureParameter.Value;

                if (procedureParameter.Key == ParameterType.Value)
                {
                    continue;
                }

                if (procedureParameter.Key == ParameterType.Raw)
                {
                    // Numbering starts from the count already merged, so generated names do not
                    // repeat.
                    var rawParams = ParseRawParameter(procedureParameter.Value, helper, mergedParameters.Count);

                    if (rawParams.Count > 0)
                    {
                        ((List<IAdoDbParameter>)mergedParameters).AddRange(rawParams);
                        indexMove += (rawParams.Count - 1);
                    }
                    
                }
                else
                {
                    IAdoDbParameter identifiedDbParameter;

                    // An unnamed argument, such as a lone placeholder, is matched by its index
                    // among all arguments, literal and raw ones included.
                    if (string.IsNullOrWhiteSpace(paramValue.Name))
                    {
                        if (index < dbParameters.Count)
                        {
                            identifiedDbParameter = dbParameters[index];
                        }
                        else
                        {
                            return false;
                        }
                        
                    }
                    else if (!dicParam.TryGetValue(paramValue.Name, out identifiedDbParameter))
                    {
                        return false;
                    }

                    object changeValue = ChangeValueType(paramValue.Value, identifiedDbParameter.ClrType);

                    // The name is P followed by the number merged so far, and the cast requires
                    // the matched parameter to be an AdoDbParameter.
                    var adoDbParameter = new AdoDbParameter(helper.GenerateParameterName("P" + mergedParameters.Count.ToString()), changeValue,
                        identifiedDbParameter.ClrType, identifiedDbParameter.Direction,
                        null, 0, 0, ((AdoDbParameter)identifiedDbParameter).Position + indexMove);
                    unbindParameters.Add(identifiedDbParameter);
                    ((List<IAdoDbParameter>)mergedParameters).Add(adoDbParameter);
                }
            }

            // The hook receives every argument value, literals included, together with the
            // original and merged parameter lists.
            var paramValues = procedureParameters.Select(m => m.Value).ToList();

            mergedRawParameters = BuildRawParameter(rawParameters, paramValues, dbParameters, mergedParameters);

            return true;
        }

        /// <summary>
        /// Returns the text as given; overrides can rebuild it from the merged parameters.
        /// </summary>
        protected virtual string BuildRawParameter(string rawParameter, IReadOnlyList<ParamValue> procedureParameters,
                IReadOnlyList<IAdoDbParameter> dbParameters, IReadOnlyList<IAdoDbParameter> mergedParameters)
        {
            return rawParameter;
        }

        /// <summary>
        /// Null passes through unchanged. For a string target only an N-prefixed literal is
        /// unwrapped, so "N'abc'" gives "abc" and other text is kept as is. For a bool target, text
        /// that parses as an int is passed on as that int, so "1" reaches ValueConvert as the
        /// number 1.
        /// </summary>
        protected object ChangeValueType(object value, Type clrType)
        {
            if (value == null)
            {
                return value;
            }

            if (Type.GetTypeCode(clrType) == TypeCode.String)
            {
                string strValue = ValueConvert.Convert<string>(value);

                if (strValue.StartsWith("N'") && strValue.EndsWith("'"))
                {
                    // Dropping the N leaves "'abc'", whose outer quotes the next step removes.
                    strValue = strValue.Substring(1);

                    if (strValue.StartsWith("'") && strValue.EndsWith("'"))
                    {
                        strValue = strValue.Substring(1, strValue.Length - 2);
                    }
                }
                value = strValue;
            }
            else
            {
                if (clrType == typeof(bool) && value != null && int.TryParse(ValueConvert.Convert<string>(value), out int num))
                {
                    value = num;
                }

                value = ValueConvert.Convert(value, clrType);
            }
            return value;
        }

        /// <summary>
        /// Tokenizes the raw text and makes a null, object-typed input parameter for each "?"
        /// token, named and positioned from startIndex upward; "(?, ?)" with startIndex 2 gives P2
        /// and P3 at positions 2 and 3. Every other token, named parameters included, produces
        /// nothing.
        /// </summary>
        private IList<IAdoDbParameter> ParseRawParameter(ParamValue paramValue, ISqlGenerationHelper helper, int startIndex)
        {
            var sqlTokenizer = new SqlSyntaxTokenizer(ValueConvert.Convert<string>(paramValue.Value));
            IList<IAdoDbParameter> parameters = new List<IAdoDbParameter>();
            foreach (string token in sqlTokenizer.Tokens)
            {
                if ("?".Equals(token))
                {
                    var parameter = new AdoDbParameter(helper.GenerateParameterName("P" + startIndex.ToString()), null, typeof(object), ParameterDirection.Input);
                    parameter.Position = startIndex;
                    parameters.Add(parameter);
                    startIndex++;
                }
            }

            return parameters;
        }
    }
}
