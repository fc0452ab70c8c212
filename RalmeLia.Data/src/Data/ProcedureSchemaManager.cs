/*
 * Resolves and caches parsed stored-procedure information for the whole process. GetProcedureInfo
 * uses the cache only when SetSPCache has set a positive size. On a miss it parses the statement
 * with the context's procedure parser, then its function parser, and caches the result under a key
 * of connection string, statement and RPC argument types. It also records the schema under the
 * procedure's name, where GetProcedureParameter looks it up before asking the schema provider.
 * Both caches are static queues, shared by every DataContext and trimmed oldest first to the
 * configured size.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace RalmeLia.Data
{
    internal static class ProcedureSchemaManager
    {
        /// <summary>
        /// Zero turns caching off, and SetSPCache(0) also empties both queues.
        /// </summary>
        private static int _cacheCount = 0;
        private static readonly ConcurrentQueue<DwProcedureInfo> _dwProcedures = new ConcurrentQueue<DwProcedureInfo>();
        private static readonly ConcurrentQueue<DwProcedureSchema> _procedures = new ConcurrentQueue<DwProcedureSchema>();

        public static void SetSPCache(int cacheCount)
        {
            // Only exactly 0 clears the queues; a negative value leaves them filled but still
            // turns lookups off, because GetProcedureInfoFromCache needs a positive count.
            _cacheCount = cacheCount;
            if (_cacheCount == 0)
            {
                Clear();
            }
        }

        public static ProcedureInfo GetProcedureInfo(DataContext dataContext, ISqlGenerationHelper helper, string sqlStatement, bool isRpc, object[] parameters)
        {
            // Null only when caching is off or no key could be built; the statement is then parsed
            // without storing the result.
            ProcedureInfo procedureInfo = GetProcedureInfoFromCache(dataContext, sqlStatement, isRpc, helper, parameters);

            if (procedureInfo == null)
            {
                procedureInfo = CreateProcedureInfo(dataContext, sqlStatement, isRpc, helper, parameters);
            }

            return procedureInfo;
        }

        public static IReadOnlyList<IAdoDbParameter> GetProcedureParameter(DataContext dataContext, string sqlStatement)
        {
            // The key is built without parameter types, so only entries stored under a name-only
            // key match.
            if (TryGetKey(dataContext, sqlStatement, false, new object[0], out string key))
            {
                var procedure = _procedures.FirstOrDefault(m => m.Key.Equals(key));
                if (procedure != null)
                {
                    return procedure.ProcedureSchema.Parameters;
                }
            }

            // A miss queries the schema provider on every call; the result is not stored here.
            return CreateParameter(dataContext, sqlStatement);
        }


        private static ProcedureInfo GetProcedureInfoFromCache(DataContext dataContext, string sqlStatement, bool isRpc, ISqlGenerationHelper helper, object[] parameters)
        {
            if (_cacheCount > 0)
            {
                if (TryGetKey(dataContext, sqlStatement, isRpc, parameters, out string key))
                {
                    // A linear scan of the queue, comparing keys with ordinal string equality.
                    var procedure = _dwProcedures.FirstOrDefault(m => m.Key.Equals(key));
                    if (procedure == null)
                    {
                        var procedureInfo = CreateProcedureInfo(dataContext, sqlStatement, isRpc, helper, parameters);
                        if (procedureInfo.IsOverload)
                        {//不缓存重载的存储过程
                            return procedureInfo;
                        }

                        // Trims the queues to _cacheCount before adding, so the oldest entries
                        // leave first.
                        RemoveExceedProcedureInfos();

                        procedure = new DwProcedureInfo(key, procedureInfo);
                        _dwProcedures.Enqueue(procedure);

                        // The schema is keyed by the parsed procedure name rather than the full
                        // statement, which lets GetProcedureParameter find it by name.
                        if (TryGetKey(dataContext, procedureInfo.Name, isRpc, parameters, out string schemaKey))
                        {
                            _procedures.Enqueue(new DwProcedureSchema(schemaKey, procedureInfo.ProcedureSchema));
                        }
                    }

                    return procedure.ProcedureInfo;
                }
            }

            return null;
        }

        private static ProcedureInfo CreateProcedureInfo(DataContext dataContext, string sqlStatement, bool isRpc, ISqlGenerationHelper helper, object[] parameters)
        {
            sqlStatement = TrimQuote(sqlStatement);

            // The procedure grammar is tried first, then the function grammar; if both fail, an
            // ArgumentException is thrown with the statement in its message.
            if (!dataContext.PbProcedureSyntaxParser.TryParse(sqlStatement, isRpc, helper, parameters, out ProcedureInfo info) && !dataContext.PbFunctionSyntaxParser.TryParse(sqlStatement, isRpc, helper, parameters, out info))
            {
                throw new ArgumentException(string.Format(Properties.Resource.PBPROCEDURE_PARSE_EXCEPTION, sqlStatement));
            }

            return info;
        }

        /// <summary>
        /// 获取无参数的存储过程的参数
        /// </summary>
        /// <param name="context">上下文环境</param>
        /// <param name="sqlText">存储过程</param>
        /// <returns>参数集</returns>
        private static IReadOnlyList<IAdoDbParameter> CreateParameter(DataContext context, string sqlText)
        {
            var procedureSchema = context.AdoDbSchemaProvider.GetProcedureParameterSchema(sqlText).FirstOrDefault();
            if (procedureSchema != null)
            {
                return procedureSchema.Parameters;
            }
            else
            {
                return new List<IAdoDbParameter>();
            }
        }

        private static string TrimQuote(string proName)
        {
            StringBuilder sb = new StringBuilder();
            // Only names whose first double quote comes after index 0 are rewritten. Each
            // dot-separated part loses one pair of wrapping quotes, so dbo."MyProc" becomes
            // dbo.MyProc.
            if (proName.IndexOf("\"") > 0)
            {
                foreach (var item in proName.Split('.'))
                {
                    sb.Append(DeleteTwoQuotationMark(item));
                    sb.Append('.');
                }
                // Drops the trailing dot added after the last part.
                return sb.Remove(sb.Length - 1, 1).ToString();
            }
            else
            {
                return proName;
            }
        }

        private static string DeleteTwoQuotationMark(string orgStr)
        {
            if (null == orgStr || orgStr.Length == 0)
                return orgStr;
            string destStr = orgStr;
            if (IsWrapQuote(orgStr))
            {
                // Removes only the first and last characters, so a single level of quoting is
                // stripped.
                destStr = orgStr.Substring(1, orgStr.Length - 2);
            }
            return destStr;
        }

        private static bool IsWrapQuote(string str)
        {
            const int SINGLE_QUOTE = 1;
            const int DOUBLE_QUOTE = 2;
            int testChar = 0;
            char[] charArray = str.ToCharArray();
            char c = '\0';
            int iMax = charArray.Length;
            // Walks the text while tracking whether it is inside single or double quotes. Outside
            // quotes only spaces and quote characters may appear, and the last character must
            // equal the first. For "MyProc" wrapped in double quotes, the first quote opens, the
            // last closes, and true is returned; for dbo, the 'd' outside quotes returns false.
            for (int i = 0; i < iMax; i++)
            {
                c = charArray[i];
                //必须以字符或者引号开始
                if (i == iMax - 1 && c != charArray[0]) //最后一个字符与第一个字符需要相同，表示有头有尾
                    return false;
                if (c != ' ' && testChar == 0 && c != '\'' && c != '"')
                    return false;
                //如果是左斜杠，看下一个是否是单引号或者双引号，是则跳过一位（因为已经检查过了）

                if (c == '\\' && testChar != 0 && i < iMax)
                {
                    char nextChar = charArray[i + 1];
                    if (nextChar == '\'' || nextChar == '"')
                    {
                        // Skips the quote after a backslash inside a quoted span, so that quote
                        // does not close the span.
                        i++;
                        continue;
                    }
                }
                // A single quote toggles the state unless a double-quoted span is open, and the
                // reverse holds for double quotes, so the other kind of quote counts as plain text
                // inside a span.
                if (c == '\'' && testChar != DOUBLE_QUOTE)
                {
                    if (testChar == 0)
                        testChar = SINGLE_QUOTE;
                    else
                        testChar = 0;
                    continue;
                }
                if (c == '"' && testChar != SINGLE_QUOTE)
                {
                    if (testChar == 0)
                        testChar = DOUBLE_QUOTE;
                    else
                        testChar = 0;
                    continue;
                }
            }
            return true;
        }

        private static bool TryGetKey(DataContext context, string sqlStatement, bool isRpc, object[] parameters, out string key)
        {
            // With an empty connection string the key stays empty, and the method returns false.
            key = string.Empty;
            if (!string.IsNullOrWhiteSpace(context.ContextOptions.ConnectionString))
            {
                // For connection C, statement P and an RPC call with arguments 1 and "x", the key
                // is "C:P:Int32String". Null arguments add nothing, and for non-RPC calls the
                // types are ignored.
                key = context.ContextOptions.ConnectionString + ":" + sqlStatement;
                if (isRpc && parameters.Length > 0)
                {
                    var paraTypes = new List<string>();
                    foreach (var para in parameters)
                    {
                        if (para != null)
                        {
                            paraTypes.Add(para.GetType().Name);
                        }
                    }
                    if (paraTypes.Count > 0)
                    {
                        key += ":" + string.Concat(paraTypes);
                    }
                }
            }
            return key.Length > 0;
        }

        private static void RemoveExceedProcedureInfos()
        {
            // Dequeues oldest first until the queue holds _cacheCount entries; the two queues are
            // trimmed independently.
            if (_dwProcedures.Count > _cacheCount)
            {
                int dequeueCount = _dwProcedures.Count - _cacheCount;

                for (int i = 0; i < dequeueCount; i++)
                {
                    _dwProcedures.TryDequeue(out DwProcedureInfo result);
                }
            }
            if (_procedures.Count > _cacheCount)
            {
                int dequeueCount = _procedures.Count - _cacheCount;

                for (int i = 0; i < dequeueCount; i++)
                {
                    _procedures.TryDequeue(out DwProcedureSchema result);
                }
            }
        }

        private static void Clear()
        {
            _procedures.Clear();
            _dwProcedures.Clear();
        }

        /// <summary>
        /// Pairs a statement-based cache key with the parsed ProcedureInfo it maps to.
        /// </summary>
        private class DwProcedureInfo
        {
            public DwProcedureInfo(string key, ProcedureInfo procedureInfo)
            {
                this.Key = key;
                this.ProcedureInfo = procedureInfo;
            }

            public string Key { get; }

            public ProcedureInfo ProcedureInfo { get; }
        }

        /// <summary>
        /// Pairs a name-based key with the procedure's schema, for lookup by GetProcedureParameter.
        /// </summary>
        private class DwProcedureSchema
        {
            public DwProcedureSchema(string key, ProcedureSchema procedureInfo)
            {
                this.Key = key;
                this.ProcedureSchema = procedureInfo;
            }

            public string Key { get; }

            public ProcedureSchema ProcedureSchema { get; }
        }
    }
}
