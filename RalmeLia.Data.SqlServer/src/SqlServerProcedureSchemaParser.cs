/*
 * For SQL Server, turns a call named "as" that matched no procedure schema into raw SQL procedure
 * info built from the tokenizer's parameters; any other call is left to the caller as no match.
 * The override for merging unmatched parameters does nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace RalmeLia.Data.SqlServer
{
    internal class SqlServerProcedureSchemaParser : ProcedureSchemaParser
    {
        public SqlServerProcedureSchemaParser(DataContext dataContext)
            : base(dataContext)
        {
        }

        protected override bool TryGetSpecialProcedureInfo(ProcedureSyntaxTokenizer tokenizer, IReadOnlyList<ProcedureSchema> schemas, out ProcedureInfo procedureInfo)
        {
            procedureInfo = null;

            string procedureName = tokenizer.GetProcedureName();
            // Both conditions must hold, for example "AS" with an empty schema list; the name
            // check ignores case.
            if (schemas.Count < 1 && "as".Equals(procedureName, StringComparison.OrdinalIgnoreCase))
            {

                // Only each tokenized parameter's value part is kept.
                List<ParamValue> parameters = tokenizer.GetProcedureParameters().Select(m => m.Value).ToList();
                // The schema gets an empty parameter list, so the parameters travel only in
                // dbParameters below.
                ProcedureSchema pSchema = new ProcedureSchema(procedureName, new List<IAdoDbParameter>());

                List<IAdoDbParameter> dbParameters = new List<IAdoDbParameter>();
                foreach (var p in parameters)
                {
                    AdoDbParameter adparameter = new AdoDbParameter(p.Name, p.Value, p.DataType, p.Direction);
                    dbParameters.Add(adparameter);
                }

                // Marked SqlRaw and given the tokenizer's raw parameter text.
                procedureInfo = new ProcedureInfo(
                    tokenizer.GetProcedureParameters(),
                    dbParameters,
                    pSchema,
                    SqlStatementType.SqlRaw,
                    tokenizer.RawParameters);

                return true;
            }

            // procedureInfo stays null here.
            return false;
        }

        /// <summary>
        /// The empty body leaves mergedParameters as it was passed in.
        /// </summary>
        protected override void MergeNotMatchParamter(int startIndex, 
            IReadOnlyList<IAdoDbParameter> dbParameters,
            IList<IAdoDbParameter> usedParameter,
            IList<IAdoDbParameter> mergedParameters)
        {
        }
    }
}
