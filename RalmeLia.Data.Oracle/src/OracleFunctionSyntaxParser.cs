/*
 * Prepares the parameters for an Oracle function call. The Oracle tokenizer reads the routine
 * text, and TryMergeFunctionParameters pairs each argument of the call with a database parameter,
 * converting the argument value to that parameter's CLR type. The nameless database parameter is
 * treated as the function result and moved to the front of the merged list. GetTypeName keeps the
 * declared type name for large-object and long types.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace RalmeLia.Data.Oracle
{
    internal class OracleFunctionSyntaxParser : FunctionSyntaxParser
    {
        public OracleFunctionSyntaxParser(DataContext dataContext)
            : base(dataContext)
        {
        }

        /// <summary>
        /// The base class adds no return parameter for Oracle functions; TryMergeFunctionParameters
        /// places the nameless database parameter at the front itself.
        /// </summary>
        protected override bool IsNeedAppendReturnParameter => false;

        protected override RoutineSyntaxTokenizer GetSqlSyntaxTokenizer(string sqlText, ISqlGenerationHelper helper) => new OracleRoutineSyntaxTokenizer(sqlText, helper);

        /// <summary>
        /// Returns false when an argument cannot be paired, and otherwise true with the merged
        /// list. Example: arguments (unnamed 5, b='x') and parameters :a, :b and :c(out) give :a=5
        /// and :b='x', each converted to its parameter's type. :c is then appended as a trailing
        /// out parameter, and the nameless return parameter, if any, is inserted at index 0.
        /// </summary>
        protected override bool TryMergeFunctionParameters(string procedureName, IReadOnlyList<ParamValue> procedureParameters, IReadOnlyList<IAdoDbParameter> dbParameters, ISqlGenerationHelper helper, out IReadOnlyList<IAdoDbParameter> mergedParameters)
        {
            var mergedList = new List<IAdoDbParameter>();
            mergedParameters = mergedList;
            var returnParameter = dbParameters.Where(m => string.IsNullOrWhiteSpace(m.ParameterName)).FirstOrDefault();

            // Only named parameters with a known CLR type take part in pairing, and positional
            // matching below indexes into this filtered list.
            var apiParameters = dbParameters.Where(m => !string.IsNullOrWhiteSpace(m.ParameterName) && m.ClrType != null).ToList();

            // merge input/output parameters
            var namedParameters = apiParameters.Where(m => !string.IsNullOrWhiteSpace(m.ParameterName)).ToDictionary(x => x.ParameterName.Substring(1), x => x, StringComparer.OrdinalIgnoreCase);

            var usedParameter = new List<IAdoDbParameter>();
            if (procedureParameters.Count > 0)
            {
                for (var i = 0; i < procedureParameters.Count; i++)
                {
                    // Return-value arguments are skipped but still advance i, so later positional
                    // arguments keep the index they have in procedureParameters.
                    if (procedureParameters[i].Direction == ParameterDirection.ReturnValue)
                    {
                        continue;
                    }

                    IAdoDbParameter dbParameter;
                    if (string.IsNullOrWhiteSpace(procedureParameters[i].Name))
                    {
                        // An unnamed argument takes the API parameter at the same index; running
                        // past the end of the list fails the whole merge.
                        if (i < apiParameters.Count)
                        {
                            dbParameter = apiParameters[i];
                        }
                        else
                        {
                            return false;
                        }
                    }
                    else if (!namedParameters.TryGetValue(procedureParameters[i].Name, out dbParameter))
                    {
                        return false;
                    }

                    // The new parameter copies name, CLR type, direction and Position from the
                    // matched one. It carries the argument value converted to that CLR type, and
                    // its two numeric arguments are 0.
                    var changedValue = ChangeValueType(procedureParameters[i].Value, dbParameter.ClrType, dbParameter.TypeName);
                    var newParameter = new AdoDbParameter(
                        dbParameter.ParameterName,
                        changedValue,
                        dbParameter.ClrType,
                        dbParameter.Direction,
                        GetTypeName(dbParameter),
                        0,
                        0,
                        ((AdoDbParameter)dbParameter).Position);

                    usedParameter.Add(dbParameter);
                    mergedList.Add(newParameter);
                }

                // API parameters past the argument count that were not paired and are not pure
                // inputs, such as output parameters, are appended after the paired ones.
                var argumentCount = procedureParameters.Count(p => p.Direction != ParameterDirection.ReturnValue);
                if (apiParameters.Count > argumentCount)
                {
                    for (var i = argumentCount; i < apiParameters.Count; i++)
                    {
                        if (!usedParameter.Contains(apiParameters[i]) && apiParameters[i].Direction != ParameterDirection.Input)
                        {
                            mergedList.Add(apiParameters[i]);
                        }
                    }
                }
            }
            else
            {
                // With no arguments parsed, every filtered API parameter passes through unchanged.
                foreach (var parameter in apiParameters)
                {
                    mergedList.Add(parameter);
                }
            }

            // The nameless parameter becomes the function result. It gets a name generated from
            // "returnValue", ReturnValue direction and index 0, and these changes are made on the
            // caller's object.
            if (returnParameter != null)
            {
                ((AdoDbParameter)returnParameter).ParameterName = helper.GenerateParameterName("returnValue");
                ((AdoDbParameter)returnParameter).Direction = ParameterDirection.ReturnValue;
                mergedList.Insert(0, returnParameter);
            }

            return true;
        }

        protected override string GetTypeName(IAdoDbParameter adoDbParameter)
        {
            // These four type names are kept as declared instead of taking the base mapping.
            if ("clob".Equals(adoDbParameter.TypeName, StringComparison.OrdinalIgnoreCase)
                || "nclob".Equals(adoDbParameter.TypeName, StringComparison.OrdinalIgnoreCase)
                || "long".Equals(adoDbParameter.TypeName, StringComparison.OrdinalIgnoreCase)
                || "bfile".Equals(adoDbParameter.TypeName, StringComparison.OrdinalIgnoreCase)
                )
            {
                return adoDbParameter.TypeName;
            }

            return base.GetTypeName(adoDbParameter);
        }
    }
}
