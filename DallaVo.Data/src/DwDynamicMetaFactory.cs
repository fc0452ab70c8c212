/*
 * Builds IDwMeta instances from either an ISqlBuilder or raw SQL text by reading result-column
 * schemas from the database through the DataContext and caching them in one static MemoryCache
 * shared by all calls. Raw text is first tried as a procedure or table-function call, and only
 * when that returns false is it parsed as ordinary SQL with bindable parameter values. Every
 * schema lookup is keyed by SQL text plus connection string, so the same statement against
 * different databases is cached separately. Calling SetSqlSchemaCache replaces the cache with a
 * new, empty one, so entries made before it are no longer seen.
 */
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;
using RalmeLia.Commons;
using RalmeLia.Data;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;

namespace DallaVo.Data
{
    /// <summary>
    /// Creates an instance that has the schema information provided through a sql statement.
    /// </summary>
    /// <remarks>
    /// Its recommended to create a singleton to the factory class as the recomended lifetime
    /// is an application. The factory caches dw-meta information based on the sql statement and are
    /// not likely to change when the application is running.
    /// </remarks>
    internal class DwDynamicMetaFactory
    {
        /// <summary>
        /// Shared by every caller; holds column schemas for SQL text and, for procedure calls, the
        /// normalized call text, its schema and its parameters, all with sliding expiration.
        /// </summary>
        private static MemoryCache _schemaCache;
        /// <summary>
        /// Sliding expiration in seconds applied to every cache entry; 1200 means an entry left
        /// unused for 20 minutes is evicted.
        /// </summary>
        private static long _itemSlidingExpiration = 1200;

        static DwDynamicMetaFactory()
        {
            _schemaCache = new MemoryCache(new MemoryCacheOptions());
        }

        /// <summary>
        /// Takes the expiration from the given settings and builds a new cache; only a
        /// DwSqlSchemaCache supplies its own MemoryCacheOptions, and any other implementation gets
        /// default options.
        /// </summary>
        public static void SetSqlSchemaCache(IDwSqlSchemaCache sqlSchemaCache)
        {
            _itemSlidingExpiration = sqlSchemaCache.ItemSlidingExpiration;
            MemoryCacheOptions whSchemaCacheOptions;
            if (sqlSchemaCache is DwSqlSchemaCache dwSchemaCache)
            {
                whSchemaCacheOptions = dwSchemaCache.MemoryCacheOptions;
            }
            else
            {
                whSchemaCacheOptions = new MemoryCacheOptions();
            }
            _schemaCache = new MemoryCache(whSchemaCacheOptions);
        }

        /// <summary>
        /// Renders the builder to SQL, turns its used parameters into value-less ADO parameters for
        /// the schema query, then converts the SQL to Pb syntax for the meta; a builder with no
        /// used parameters yields a meta with no parameter types.
        /// </summary>
        public static IDwMeta GetDwMeta(ISqlBuilder sqlBuilder, DataContext context)
        {
            string sqlText = sqlBuilder.ToSqlString(context);
            ISqlParameter[] sqlBuilderParms = sqlBuilder.UsedParameters?.Values.ToArray();
            IEnumerable<IAdoDbParameter> dbParameters = CreateAdoDbParameter(context, sqlBuilderParms);
            IReadOnlyList<DbColumnInfo> columnSchema = GetSqlColumnSchema(context, sqlText, dbParameters);
            var sqlTokenizer = new PbSelectBuilderTokenizer(sqlText, context.AdoDbSqlProvider.SqlGenerationHelper, true);

            return CreateDwMeta(sqlTokenizer.GetPbSqlString(), columnSchema, sqlBuilderParms ?? Array.Empty<ISqlParameter>(), false);
        }

        /// <summary>
        /// Tries the procedure path first; when that fails, each parameter gets a value so the
        /// statement can be parsed and its schema read without real arguments.
        /// </summary>
        public static IDwMeta GetDwMeta(string sqlSyntax, DataContext context, params ISqlParameter[] parameters)
        {
            bool isProcedure = TryParseAsProcedure(sqlSyntax, context, parameters, out var dwMeta);
            if (!isProcedure)
            {
                // A SqlBuilderParameter keeps its own non-null value; string parameters get "0",
                // other typed ones their type's default, and parameters without a DataType get
                // null.
                var sqlParms = parameters
                    .Select(m =>
                    {
                        object value = null;
                        if (m is SqlBuilderParameter sp && sp.Value != null)
                        {
                            value = sp.Value;
                        }
                        else if (m.DataType == typeof(string))
                        {
                            value = "0";
                        }
                        else if (m.DataType != null)
                        {
                            value = m.DataType.DefaultValue();
                        }

                        return new ParamValue(m.Name, value, m.DataType, ParameterDirection.Input);
                    })
                    .ToArray();
                var pbCrudParser = context.PbCrudSqlSyntaxParser;
                var pbCrudInfo = pbCrudParser.Parse(sqlSyntax, sqlParms, true, true);

                IReadOnlyList<DbColumnInfo> columnSchema = GetSqlColumnSchema(context, pbCrudInfo.SqlStatement, pbCrudInfo.BoundParameters);

                // Unnamed caller parameters take the parser's names by position and the caller's
                // array is changed in place; e.g. with parser names [a, b] and an unnamed
                // parameters[1], that slot becomes a new parameter named b with the same DataType,
                // while unnamed slots past the parser's count stay unnamed.
                var parmNames = pbCrudInfo.SqlParameters.Keys.ToList();
                for (int i = 0; i < parameters.Length; i++)
                {
                    if (string.IsNullOrWhiteSpace(parameters[i].Name) && parmNames.Count > i)
                    {
                        parameters[i] = SqlBuilder.Parameter(parameters[i].DataType, parmNames[i]);
                    }
                }

                // isProcedure is false on this path.
                dwMeta = CreateDwMeta(pbCrudInfo.PbSqlStatement, columnSchema, parameters, isProcedure);
            }

            return dwMeta;
        }

        public static IReadOnlyList<DbColumnInfo> GetColumnSchema(ISqlBuilder sqlBuilder, DataContext context)
        {
            string sqlText = sqlBuilder.ToSqlString(context);
            var parameters = sqlBuilder.UsedParameters?.Values.ToArray();
            IEnumerable<IAdoDbParameter> dbParameters = CreateAdoDbParameter(context, parameters);
            return GetSqlColumnSchema(context, sqlText, dbParameters);
        }

        /// <summary>
        /// Prefixes each name with the provider's parameter identifier unless already there, e.g.
        /// identifier ':' turns "id" into ":id" and leaves ":id" alone; values stay null because
        /// only the schema is queried, and null or empty input gives an empty list.
        /// </summary>
        private static IEnumerable<IAdoDbParameter> CreateAdoDbParameter(DataContext context, ISqlParameter[] parameters)
        {
            var dbParameters = new List<IAdoDbParameter>();
            if (parameters == null || parameters.Length < 1)
            {
                return dbParameters;
            }

            foreach (var parm in parameters)
            {
                char dbIdentifier = context.AdoDbSqlProvider.SqlGenerationHelper.ParameterIdentifier;
                if (parm.Name.StartsWith(dbIdentifier.ToString()))
                {
                    dbParameters.Add(new AdoDbParameter(parm.Name, null, parm.DataType, ParameterDirection.Input));
                }
                else
                {
                    dbParameters.Add(new AdoDbParameter(dbIdentifier + parm.Name, null, parm.DataType, ParameterDirection.Input));
                }
            }

            return dbParameters;
        }

        /// <summary>
        /// Names are compared case-insensitively and the first one wins, so "Id" followed by "ID"
        /// keeps the type of "Id".
        /// </summary>
        private static IDwMeta CreateDwMeta(string SqlSyntax, IReadOnlyList<DbColumnInfo> columnSchema, ISqlParameter[] parameters, bool isProcedure)
        {
            var parmTypes = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase);
            foreach (var p in parameters)
            {
                if (!parmTypes.ContainsKey(p.Name))
                    parmTypes.Add(p.Name, p.DataType);
            }

            return new DwDynamicMeta(columnSchema, SqlSyntax, parmTypes, isProcedure);
        }

        /// <summary>
        /// Blank SQL returns an empty list without querying or caching; otherwise a cache miss asks
        /// the schema provider and stores its result with the sliding expiration.
        /// </summary>
        private static IReadOnlyList<DbColumnInfo> GetSqlColumnSchema(DataContext context, string sqlSyntax, IEnumerable<IAdoDbParameter> adoParameters)
        {
            if (string.IsNullOrWhiteSpace(sqlSyntax))
            {
                return new List<DbColumnInfo>();
            }

            string schemaCacheKey = sqlSyntax + context.CurrentConnection.ConnectionString;
            var columns = _schemaCache.Get(schemaCacheKey);
            if (columns == null)
            {
                columns = context.AdoDbSchemaProvider.GetDwSqlColumnSchema(sqlSyntax, adoParameters);
                _schemaCache.Set(schemaCacheKey, columns, new MemoryCacheEntryOptions { SlidingExpiration = TimeSpan.FromSeconds(_itemSlidingExpiration) });
            }

            // The cached object is cast back to List<DbColumnInfo>, so the schema provider's
            // result must be that concrete type.
            return (List<DbColumnInfo>)columns;
        }

        /// <summary>
        /// Tries to to parse argument sqlText to a procedure call.
        /// </summary>
        /// <param name="sqlText">Sql syntax</param>
        /// <param name="context">DbContext that will use to open connection to database</param>
        /// <param name="parameters">The input parameters</param>
        /// <param name="dwMeta"></param>
        /// <returns>Indicate whether sqlText is valid procedure call.</returns>
        private static bool TryParseAsProcedure(string sqlText, DataContext context, ISqlParameter[] parameters, out IDwMeta dwMeta)
        {
            dwMeta = null;
            // Text starting with select, ignoring case and leading blanks, is never treated as a
            // procedure.
            if (sqlText.Trim().StartsWith("select", StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }
            try
            {
                IReadOnlyList<DbColumnInfo> columnSchema = null;
                // Three entries describe a call: this key maps to the normalized call text, that
                // text maps to the column schema, and key plus text maps to the parameters; all
                // three must be found to skip analysis.
                string schemeCacheKey = sqlText + context.CurrentConnection.ConnectionString;
                string procedureText = _schemaCache.Get(schemeCacheKey)?.ToString();
                ISqlParameter[] procedureParams = null;
                if (procedureText != null)
                {
                    columnSchema = (IReadOnlyList<DbColumnInfo>)_schemaCache.Get(procedureText);
                    var cachedParameters = _schemaCache.Get(schemeCacheKey + procedureText);
                    if (cachedParameters != null)
                    {
                        procedureParams = (ISqlParameter[])cachedParameters;
                    }
                }

                if (string.IsNullOrWhiteSpace(procedureText) || columnSchema == null || procedureParams == null)
                {
                    var analyzer = new PbProcedureAnalyzer();

                    // The analyser receives each parameter type's default value in the parameters'
                    // order.
                    var v = GetDevalutValue(parameters);

                    var procInfo = analyzer.Analyse(context, sqlText, v, false);
                    var dbParameters = ParamValue.CreateProcedureParameters(procInfo.Name, context, procInfo.UsedParamValues.ToArray(), false);
                    // Procedures use the first result set's columns and functions their
                    // table-return columns; any other statement type returns false so the caller
                    // falls back to the SQL parser.
                    if (procInfo.StatementType == SqlStatementType.Procedure)
                    {
                        columnSchema = context.AdoDbSchemaProvider.GetProcedureColumnSchema(procInfo.Name, dbParameters).FirstOrDefault();
                    }
                    else if (procInfo.StatementType == SqlStatementType.Function)
                    {
                        columnSchema = context.AdoDbSchemaProvider.GetFunctionColumnSchema(procInfo.Name, FunctionReturnType.Table, dbParameters).FirstOrDefault();
                    }
                    else
                    {
                        return false;
                    }

                    var parsed = ParseProcedureRawParameter(procInfo.RawParameters, procInfo.MergedParameters, context);
                    procedureText = parsed.normalizedText;
                    var sqlParms = parsed.sqlParameters;

                    // A name with ';' after its first character is used as is, any other gets
                    // ';1', then a space and the normalized parameter text follow, e.g. X with
                    // ":p1,:p2" becomes "X;1 :p1,:p2".
                    procedureText = Regex.IsMatch(procInfo.Name, ".+;[0 - 9]*")
                        ? procInfo.Name + " " + procedureText
                        : procInfo.Name + ";1 " + procedureText;

                    var policy = new MemoryCacheEntryOptions { SlidingExpiration = TimeSpan.FromSeconds(_itemSlidingExpiration) };
                    _schemaCache.Set(schemeCacheKey, procedureText, policy);
                    _schemaCache.Set(procedureText, columnSchema, policy);
                    procedureParams = sqlParms;
                    _schemaCache.Set(schemeCacheKey + procedureText, procedureParams, policy);

                }

                // Whether from cache or fresh analysis, the meta is built from the normalized call
                // text and marked as a procedure.
                dwMeta = CreateDwMeta(procedureText, columnSchema, procedureParams, true);
                return true;

            }
            catch
            {
                // Fail to parse and identify SqlText as procedure call.
                return false;
            }
        }

        private static (string normalizedText, ISqlParameter[] sqlParameters) ParseProcedureRawParameter(
            string sqlText,
            IReadOnlyList<IAdoDbParameter> dbParameters,
            DataContext context)
        {
            var assignmentPos = new Dictionary<int, int>();
            var sqlParms = new List<ISqlParameter>();
            int parmPos = 0;
            IList<string> tokens = new List<string>();
            if (!string.IsNullOrWhiteSpace(sqlText))
            {
                tokens = new SqlSyntaxTokenizer(sqlText).Tokens;
                for (int i = 0; i < tokens.Count; i++)
                {
                    // parmPos turns 1 at the first non-blank token and rises at each comma, so it
                    // ends as the parameter count; assignmentPos maps each 1-based position to the
                    // index of the comma after it.
                    if (!string.IsNullOrWhiteSpace(tokens[i]) && parmPos == 0)
                    {
                        parmPos = 1;
                    }
                    if (",".Equals(tokens[i]))
                    {
                        assignmentPos.Add(parmPos, i);
                        parmPos++;
                    }
                    // Each '?' becomes a named placeholder for its position, e.g. the second
                    // parameter's '?' becomes ":p2", and an object-typed parameter p2 is added.
                    if ("?".Equals(tokens[i]))
                    {
                        string parmName = "p" + parmPos.ToString();
                        tokens[i] = ":" + parmName;
                        sqlParms.Add(SqlBuilder.Parameter<object>(parmName));
                    }
                }
            }

            // Cursor parameters are spliced in only for Oracle.
            if (context.ContextOptions.DatabaseType == DatabaseType.Oracle)
            {
                AddOracleCursorParam(dbParameters, tokens, sqlParms, assignmentPos, parmPos);
            }

            // Tokens are joined without separators.
            return (string.Join("", tokens), sqlParms.ToArray());
        }

        /// <summary>
        /// Returns one default value per parameter, in order, taken from each DataType.
        /// </summary>
        private static object[] GetDevalutValue(ISqlParameter[] parameters)
        {
            var result = new object[parameters.Length];
            for (int i = 0; i < parameters.Length; i++)
            {
                result[i] = parameters[i].DataType.DefaultValue();
            }
            return result;
        }

        /// <summary>
        /// Finds merged parameters whose CLR type is ICursor and splices each one into the tokens
        /// and parameter list at its index among dbParameters.
        /// </summary>
        private static void AddOracleCursorParam(IReadOnlyList<IAdoDbParameter> dbParameters, IList<string> tokens, IList<ISqlParameter> sqlParms, IDictionary<int, int> paramIndex, int paramCount)
        {
            var rtParms = new Dictionary<int, string>();
            for (int i = 0; i < dbParameters.Count; i++)
            {
                if (dbParameters[i].ClrType != null && dbParameters[i].ClrType == typeof(ICursor))
                {
                    rtParms.Add(i, dbParameters[i].ParameterName);
                }
            }

            foreach (var parm in rtParms)
            {
                // Drops the name's first character, the identifier, e.g. ":cur" gives parameter
                // "cur".
                var sqlParm = SqlBuilder.Parameter<ICursor>(parm.Value.Substring(1));
                // When some token is exactly ">", named notation is used, giving "cur=>:cur";
                // otherwise the bare ":cur".
                string parmOut = tokens.Contains(">") ? $"{sqlParm.Name}=>{parm.Value}" : parm.Value ?? "";

                // With no parameters in the text the cursor is appended with a trailing comma;
                // index 0 goes first; an index at or past the text's parameter count is appended
                // after ", "; any other index is inserted after the comma following the Key-th
                // parameter, landing at that 0-based position.
                if (paramCount == 0)
                {
                    tokens.Add(parmOut);
                    tokens.Add(",");
                    sqlParms.Add(sqlParm);
                }
                else if (parm.Key == 0)
                {
                    tokens.Insert(0, parmOut + ",");
                    sqlParms.Insert(0, sqlParm);
                }
                else if (parm.Key >= paramCount)
                {
                    tokens.Add(", " + parmOut);
                    sqlParms.Add(sqlParm);
                }
                else
                {
                    if (paramIndex.TryGetValue(parm.Key, out int pos))
                    {
                        tokens.Insert(pos + 1, parmOut + ",");
                        if (sqlParms.Count > parm.Key)
                        {
                            sqlParms.Insert(parm.Key, sqlParm);
                        }
                        else
                        {
                            sqlParms.Add(sqlParm);
                        }
                    }
                }
            }

            // Removes the trailing comma left by the no-parameter case, e.g. a single cursor ":c"
            // ends as ":c", not ":c,".
            var lastToken = tokens.LastOrDefault();
            if (",".Equals(lastToken, StringComparison.OrdinalIgnoreCase))
            {
                tokens.RemoveAt(tokens.Count - 1);
            }
        }
    }
}
