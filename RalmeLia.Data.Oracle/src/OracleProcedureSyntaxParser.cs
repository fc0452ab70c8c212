/*
 * Adjusts Oracle stored procedure calls. The Oracle tokenizer reads the routine text, and cursor
 * parameters are removed from the list that the merge works on. Output and input-output parameters
 * that the call text does not name are added both to the named-argument text and to the merged
 * parameter list. GetTypeName keeps the declared names for large-object, long and time-zone
 * timestamp types.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace RalmeLia.Data.Oracle
{
    internal class OracleProcedureSyntaxParser : ProcedureSyntaxParser
    {
        public OracleProcedureSyntaxParser(DataContext dataContext)
            : base(dataContext)
        {
        }

        protected override bool IsNeedAppendReturnParameter => false;

        protected override RoutineSyntaxTokenizer GetSqlSyntaxTokenizer(string sqlText, ISqlGenerationHelper helper) => new OracleRoutineSyntaxTokenizer(sqlText, helper);

        /// <summary>
        /// Appends each unnamed output or input-output parameter as key=&gt;name. Example: raw text
        /// p_id=&gt;:p_id and an output :p_out not among the call's arguments give
        /// p_id=&gt;:p_id,p_out=&gt;:p_out. :p_out gets a Position equal to the merged count before
        /// it is added.
        /// </summary>
        protected override string BuildRawParameter(string rawParameter, IReadOnlyList<ParamValue> procedureParameters, IReadOnlyList<IAdoDbParameter> dbParameters, IReadOnlyList<IAdoDbParameter> mergedParameters)
        {
            string parameterWord = rawParameter;

            var sqlHelper = _dataContext.AdoDbSqlProvider.SqlGenerationHelper as OracleSqlGenerationHelper;

            // Keys drop the first character of each name and compare case-insensitively, and
            // duplicate keys throw. mergedParameters must be a List, since it is cast to one
            // below.
            foreach (var pair in dbParameters.ToDictionary(x => x.ParameterName.Substring(1), x => x, StringComparer.OrdinalIgnoreCase))
            {
                // append out parameter to raw sql.
                if (pair.Value.Direction == ParameterDirection.InputOutput || pair.Value.Direction == ParameterDirection.Output)
                {
                    // Parameters the call already names as arguments are left to the normal merge.
                    if (!procedureParameters.Any(m => pair.Key.Equals(m.Name, StringComparison.OrdinalIgnoreCase)))
                    {
                        parameterWord = $"{parameterWord},{pair.Key}=>{pair.Value.ParameterName}";
                        ((AdoDbParameter)pair.Value).Position = mergedParameters.Count;
                        ((List<IAdoDbParameter>)mergedParameters).Add(pair.Value);
                    }
                }
            }

            return parameterWord;
        }

        /// <summary>
        /// Parameters whose CLR type is ICursor are dropped from the list the merge works on.
        /// </summary>
        protected override IReadOnlyList<IAdoDbParameter> GetValidDbParameter(IReadOnlyList<IAdoDbParameter> dbParameters) => dbParameters.Where(m => m.ClrType != typeof(ICursor)).ToList();

        /// <summary>
        /// Places every unused output or input-output parameter at its Position when that index
        /// lies inside the merged list, with negative positions going to the front, and at the end
        /// otherwise. Each placed parameter is then marked used so it is not added twice.
        /// </summary>
        protected override void MergeNotMatchParamter(int startIndex, IReadOnlyList<IAdoDbParameter> dbParameters, IList<IAdoDbParameter> usedParameter, IList<IAdoDbParameter> mergedParameters)
        {
            // append unmacthed outpu parameter
            for (var i = 0; i < dbParameters.Count; i++)
            {
                if (!usedParameter.Contains(dbParameters[i]))
                {
                    if (dbParameters[i].Direction == ParameterDirection.InputOutput || dbParameters[i].Direction == ParameterDirection.Output)
                    {
                        if (((AdoDbParameter)dbParameters[i]).Position < mergedParameters.Count)
                        {
                            mergedParameters.Insert(((AdoDbParameter)dbParameters[i]).Position >= 0 ? ((AdoDbParameter)dbParameters[i]).Position : 0, dbParameters[i]);
                        }
                        else
                        {
                            mergedParameters.Add(dbParameters[i]);
                        }

                        usedParameter.Add(dbParameters[i]);
                    }
                }
            }
        }

        protected override string GetTypeName(IAdoDbParameter adoDbParameter)
        {
            // The two time-zone timestamp types join the names that the function parser already
            // keeps as declared.
            if ("clob".Equals(adoDbParameter.TypeName, StringComparison.OrdinalIgnoreCase)
                || "nclob".Equals(adoDbParameter.TypeName, StringComparison.OrdinalIgnoreCase)
                || "long".Equals(adoDbParameter.TypeName, StringComparison.OrdinalIgnoreCase)
                || "bfile".Equals(adoDbParameter.TypeName, StringComparison.OrdinalIgnoreCase)
                || "TIMESTAMP WITH TIME ZONE".Equals(adoDbParameter.TypeName, StringComparison.OrdinalIgnoreCase)
                || "TIMESTAMP WITH LOCAL TIME ZONE".Equals(adoDbParameter.TypeName, StringComparison.OrdinalIgnoreCase)
                )
            {
                return adoDbParameter.TypeName;
            }

            return base.GetTypeName(adoDbParameter);
        }
    }
}
