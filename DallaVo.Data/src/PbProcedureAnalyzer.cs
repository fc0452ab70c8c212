/*
 * Builds the ordered list of parameter values for a stored procedure call written in
 * PowerBuilder-style SQL. Analyse loads the procedure's info through a PowerBuilder-flavoured SQL
 * generation helper. BuildUsedParamValues then walks the merged parameters and gives each one a
 * value: a named ParamValue argument, the next positional argument, or the parameter's own value.
 * It converts values that will be sent, and for non-RPC inserts and updates it adds defaulted
 * input parameters. The list is sorted by each parameter's Position and stored on the returned
 * ProcedureInfo.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using RalmeLia.Commons;
using RalmeLia.Data;


namespace DallaVo.Data
{
    /// <summary>
    /// 為 PowerBuilder 量身打造的 Store Procedure 的分析器。
    /// </summary>
    internal class PbProcedureAnalyzer
    {
        public ProcedureInfo Analyse(DataContext dataContext, string sqlStatement, object[] parameters, bool isRpc)
        {
            var pbSqlGenerationHelper = new PbSelectSqlGenerationHelper(dataContext.AdoDbSqlProvider.SqlGenerationHelper);
            var originalProcedureInfo = ProcedureSchemaManager.GetProcedureInfo(dataContext, pbSqlGenerationHelper, sqlStatement, isRpc, parameters);

            // The same helper used for the schema lookup is passed on, so name comparisons use its
            // ParameterIdentifier.
            var usedParamValues = this.BuildUsedParamValues(originalProcedureInfo, pbSqlGenerationHelper, isRpc, parameters);
            originalProcedureInfo.UsedParamValues = usedParamValues;
            return originalProcedureInfo;
        }

        private IReadOnlyList<ParamValue> BuildUsedParamValues(ProcedureInfo procedureInfo, ISqlGenerationHelper helper, bool isRpc, object[] parameters)
        {
            var result = new Dictionary<ParamValue, int>();
            // Named arguments are looked up case-insensitively, so two ParamValue arguments whose
            // names differ only in case make ToDictionary throw.
            var parameterValues = parameters.OfType<ParamValue>().ToDictionary(x => x.Name, x => x.Value, StringComparer.OrdinalIgnoreCase);
            // This value is both the number of leading arguments to skip and the cursor for
            // positional reads. When the SQL holds a nameless ReturnValue entry, the first
            // argument belongs to it. For example, with arguments [rc, a, b], the cursor starts at
            // 1, so a and b fill the first two inputs.
            var skipInputParameters = procedureInfo.OriginalParameters.Any(m => m.Value.Direction == ParameterDirection.ReturnValue && string.IsNullOrWhiteSpace(m.Value.Name)) ? 1 : 0;
            // When counts match, or the call is RPC, every non-return parameter may take a
            // positional argument.
            var parametersNumberMatched = isRpc || parameters.Length == procedureInfo.MergedParameters.Count;
            foreach (var tmpDbParm in procedureInfo.MergedParameters)
            {
                // With no arguments and no parameters in the SQL, input parameters are left out of
                // the result entirely.
                if (parameters.Length < 1 &&
                   procedureInfo.OriginalParameters.Count < 1 &&
                   tmpDbParm.Direction == ParameterDirection.Input)
                {
                    continue;
                }

                // A positional argument is withheld only when counts differ and this is an Output
                // parameter that the SQL does not name.
                var isMatched = parametersNumberMatched || tmpDbParm.Direction != ParameterDirection.Output || !IsMissedOutputParameter(helper, tmpDbParm, procedureInfo.OriginalParameters);

                var direction = tmpDbParm.Direction;
                // Non-cursor outputs are sent as InputOutput so a value goes with them; cursor
                // outputs stay Output.
                if (tmpDbParm.Direction == ParameterDirection.Output && tmpDbParm.ClrType != typeof(ICursor))
                {
                    direction = ParameterDirection.InputOutput;
                }

                // Drops the first character so the logical name matches named arguments, e.g.
                // "@id" becomes "id".
                var name = tmpDbParm.ParameterName.Substring(1);
                object value;
                if (!parameterValues.TryGetValue(name, out value))
                {
                    value = tmpDbParm.Value;

                    //Spec：如果 sql 定義的 rc 有值則應該以這個值，因為update時 rc==return parameters count，因此應該要忽略
                    //Remark:因為 SQL 寫死可以允許時,會 remove 該值(由上層程式修改,不影響原始 SQL)，因此可能會出現 SP 要輸入此值但如果 PP 沒有給的話會出現 parameters count 不符合的問題
                    var isDefinedInSql = IsDefinedValueInSqlStatemnt(tmpDbParm, procedureInfo.OriginalParameters, helper);

                    if (isRpc || !isDefinedInSql)
                    {
                        if (direction != ParameterDirection.ReturnValue)
                        {
                            // The cursor only advances when an argument is consumed, so skipped
                            // parameters do not shift later ones.
                            if (parameters.Length > skipInputParameters)
                            {
                                if (isMatched)
                                {
                                    var argument = parameters[skipInputParameters++];
                                    var paramArgument = argument as ParamValue;
                                    if (paramArgument != null)
                                    {
                                        value = paramArgument.Value;
                                    }
                                    else
                                    {
                                        value = argument;
                                    }
                                }
                            }
                            else if (isRpc &&
                               direction == ParameterDirection.Input)
                            {
                                // An RPC input with no argument left is omitted rather than sent
                                // with its own value.
                                continue;
                            }
                        }
                    }
                }
                

                if (direction == ParameterDirection.Input || direction == ParameterDirection.InputOutput)
                {
                    // Only values that are sent are converted; Output and ReturnValue values are
                    // kept as they are.
                    value = this.ChangeType(value, tmpDbParm.ClrType);
                }

                //取值使用 logical name 而非 physical name 原本只差在 : and @ 的差別
                var cmParam = (AdoDbParameter)tmpDbParm;
                var paramValue = new ParamValue(name, value, tmpDbParm.ClrType, direction, cmParam.Size, cmParam.Precision, cmParam.Scale, tmpDbParm.TypeName);

                // Position is stored beside each value so the final OrderBy can restore procedure
                // order.
                result.Add(paramValue, cmParam.Position);
            }

            if (!isRpc)
            {
                // Defaults are added only for non-RPC insert and update statements.
                if (procedureInfo.StatementType == SqlStatementType.Insert || procedureInfo.StatementType == SqlStatementType.Update)
                {
                    //針對default value為true的參數進行查驗，若沒有傳入值則給予預設
                    this.AddHasDefaultValueParameter(result, procedureInfo.ProcedureSchema.Parameters);
                }
            }
            //因為DbParameters.Add不濟mergedParameter的順序，因此使用OrderBy補救
            return result.OrderBy(m => m.Value).Select(m => m.Key).ToList();
        }

        /// <summary>
        /// Returns true for an Output parameter when the SQL has at least one named parameter but
        /// none matches this name, with or without the identifier prefix. If the SQL names no
        /// parameters, it returns false.
        /// </summary>
        bool IsMissedOutputParameter(ISqlGenerationHelper helper, IAdoDbParameter parameter, IReadOnlyList<KeyValuePair<ParameterType, ParamValue>> sqlParameters)
        {
            //spec: 若output SP 有return value，但是 SP 沒有 return value 時要把 output value remove
            //這邊雖然記錄下來，後續stored procedure呼叫時再直接remove掉，不過無所謂
            if (parameter.Direction == ParameterDirection.Output &&
               sqlParameters.Any(m => !string.IsNullOrWhiteSpace(m.Value.Name)) &&

               (sqlParameters.FirstOrDefault(m => !string.IsNullOrWhiteSpace(m.Value.Name) &&
               (parameter.ParameterName.Equals(m.Value.Name, StringComparison.OrdinalIgnoreCase) || parameter.ParameterName.Equals(helper.ParameterIdentifier + m.Value.Name, StringComparison.OrdinalIgnoreCase))
               ).Value == null))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Adds every defaulted input parameter whose Position is not yet in the result, keeping
        /// the schema parameter's name, value and type as they are.
        /// </summary>
        private void AddHasDefaultValueParameter(IDictionary<ParamValue, int> paramValues, IReadOnlyList<IAdoDbParameter> dbParameters)
        {
            foreach (var tmpDbParm in dbParameters)
            {
                if (tmpDbParm.HasDefaultValue &&
                   tmpDbParm.Direction == ParameterDirection.Input)
                {
                    var adoDbParameter = tmpDbParm as AdoDbParameter;
                    // Presence is decided by Position, not by name, scanning the dictionary each
                    // time.
                    if (adoDbParameter != null && !paramValues.Any(m => m.Value == adoDbParameter.Position))
                    {
                        var paramValue = new ParamValue(adoDbParameter.ParameterName, adoDbParameter.Value, adoDbParameter.ClrType, adoDbParameter.Direction, adoDbParameter.Size, adoDbParameter.TypeName);
                        paramValues.Add(paramValue, adoDbParameter.Position);
                    }
                }
            }
        }

        /// <summary>
        /// Returns true when a ParameterType.Parameter entry in the SQL carries this name, with or
        /// without the identifier prefix.
        /// </summary>
        private bool IsDefinedValueInSqlStatemnt(IAdoDbParameter parameter, IReadOnlyList<KeyValuePair<ParameterType, ParamValue>> orginParameters, ISqlGenerationHelper helper)
        {
            var used = orginParameters.FirstOrDefault(m => m.Key == ParameterType.Parameter && !string.IsNullOrWhiteSpace(m.Value.Name)
                && (m.Value.Name.Equals(parameter.ParameterName, StringComparison.OrdinalIgnoreCase) || (helper.ParameterIdentifier + m.Value.Name).Equals(parameter.ParameterName, StringComparison.OrdinalIgnoreCase))
                ).Value != null;

            // An unnamed parameter with no default but a non-null Value is also treated as given
            // by the SQL.
            if (!used && !parameter.HasDefaultValue && parameter.Value != null)
            {//比較特別的情況 sql value = default
                used = true;
            }

            return used;
        }

        private object ChangeType(object value, Type type)
        {
            // A DateTime is only specially handled when the target is string; every other DateTime
            // goes through Utils.ChangeType.
            if (value is DateTime)
            {
                var date = (DateTime)value;
                if (type == typeof(string))
                {
                    // Invariant culture keeps the text independent of the thread culture, and
                    // FFFFFF leaves out trailing zero fraction digits.
                    return date.ToString("yyyy-MM-dd HH:mm:ss.FFFFFF", CultureInfo.InvariantCulture);
                }
            }
            //PowerBuilder always set empty with current time = Today(), so must return null
            string tmp = value as string;
            // For example, "  " bound for a DateTime parameter yields null, while for a string
            // parameter it passes through unchanged.
            if (tmp != null && string.IsNullOrWhiteSpace(tmp) && type != typeof(string))
            {
                return null;
            }

            // All remaining values, including null, are converted by Utils.ChangeType.
            return Utils.ChangeType(value, type);
        }
    }
}
