/*
 * Turns SQL text into two rewritten statements and a parameter set. InternalParse walks the
 * SqlSyntaxTokenizer tokens once. It recognizes parameter tokens and resolves each to an
 * IAdoDbParameter, either found in a name map or built from the supplied values. It also tracks
 * which function call, if any, encloses the current token. Each resolved token is rewritten in
 * place to the generated parameter name, a SQL literal or null, while a copy of the original
 * tokens gets a ':name' form of the same parameter. Subclasses shape the output through
 * GetTypeName, GetParameterLiteral, TryHandleTopExpression and GetFunctionList.
 */
using System.Collections;
using System.Data;

namespace RalmeLia.Data;

internal abstract class PbCrudSqlSyntaxParser : IPbCrudSqlSyntaxParser
{
    /// <summary>
    /// An '=' that comes straight after one of these tokens is not turned into ' is ' by
    /// ReplaceEqualOperatorWithIs, so '&gt;=', '&lt;=' and '!=' stay as written.
    /// </summary>
    private readonly IList<string> _operators = new List<string> { ">", "<", "!" };
    protected readonly IDataContextOptions _dataContextOptions;
    protected readonly ISqlGenerationHelper _helper;
    /// <summary>
    /// Names of functions whose numeric arguments are written as int literals when binding is
    /// disabled; read once from the virtual GetFunctionList in this constructor, which runs before
    /// any subclass constructor body.
    /// </summary>
    private readonly IList<string> _useIntParamFuncs;
    protected readonly ITypeMapper _typeMapper;

    public PbCrudSqlSyntaxParser(ISqlGenerationHelper helper,
        ITypeMapper typeMapper,
        IDataContextOptions contextOptions)
    {
        _helper = helper;
        _typeMapper = typeMapper;
        _dataContextOptions = contextOptions;
        _useIntParamFuncs = GetFunctionList();
    }

    public PbCrudSqlInfo Parse(string sqlText, object[] parameters)
    {
        var parameterMaps = new Dictionary<string, IAdoDbParameter>();
        // Requires the options object to be the concrete DataContextOptions; any other
        // implementation makes this cast throw InvalidCastException.
        var disableBind = ((DataContextOptions)_dataContextOptions).DisableBind;
        const bool useIsOperatorWhenNullValue = false;
        const bool ignoreCreateParam = false;
        return InternalParse(sqlText, parameterMaps, parameters, useIsOperatorWhenNullValue, ignoreCreateParam,
            disableBind);
    }

    public PbCrudSqlInfo Parse(string sqlText, object[] parameters, bool disableBind)
    {
        var parameterMaps = new Dictionary<string, IAdoDbParameter>();
        const bool useIsOperatorWhenNullValue = false;
        const bool ignoreCreateParam = false;
        return InternalParse(sqlText, parameterMaps, parameters, useIsOperatorWhenNullValue, ignoreCreateParam,
            disableBind);
    }

    public PbCrudSqlInfo Parse(string sqlText, object[] parameters, bool disableBind, bool useParameterName)
    {
        var parameterMaps = new Dictionary<string, IAdoDbParameter>();
        const bool useIsOperatorWhenNullValue = false;
        const bool ignoreCreateParam = false;
        return InternalParse(sqlText, parameterMaps, parameters, useIsOperatorWhenNullValue, ignoreCreateParam,
            disableBind, useParameterName);
    }

    public PbCrudSqlInfo Parse(string sqlText, IEnumerable<IAdoDbParameter> adoDbParameters,
        bool useIsOperatorWhenNullValue)
    {
        // Keys drop the first character of each name, so '@id' and ':id' both become 'id', matched
        // case-insensitively; two parameters that then collide make ToDictionary throw.
        Dictionary<string, IAdoDbParameter> parameterMaps = adoDbParameters.ToDictionary(m => m.ParameterName[1..],
            StringComparer.OrdinalIgnoreCase);
        var parameters = new object[0];
        var disableBind = ((DataContextOptions)_dataContextOptions).DisableBind;
        // With creation off and no values, only parameter tokens whose names are already in the
        // map are rewritten; any other parameter token is left as written.
        const bool ignoreCreateParam = true;
        return InternalParse(sqlText, parameterMaps, parameters, useIsOperatorWhenNullValue, ignoreCreateParam,
            disableBind);
    }

    /// <summary>
    /// The base returns an empty string, so created parameters carry no type name and
    /// SetTypeNameForAdoDbParameter changes nothing unless a subclass supplies one.
    /// </summary>
    protected virtual string GetTypeName(Type type, object value)
    {
        return string.Empty;
    }

    protected virtual string GetParameterLiteral(Type type, object value)
    {
        // For a parameter typed object, the mapping follows the runtime type of the value, e.g. a
        // boxed decimal uses the decimal mapping; otherwise, or for a null value, the declared
        // type decides.
        TypeMapping typeMapping = null;
        if (type == typeof(object) && value != null)
        {
            Type valueType = value.GetType();
            typeMapping = _typeMapper.FindMapping(valueType);
        }

        typeMapping ??= _typeMapper.FindMapping(type);
        // A value that cannot be converted to the declared type is kept as it is and passed
        // unchanged to the literal generator.
        try
        {
            value = ValueConvert.Convert(value, type);
        }
        catch
        {
        }

        return typeMapping.GenerateSqlLiteral(value);
    }

    protected virtual bool TryHandleTopExpression(IList<string> tokens, int tokenIndex, object value)
    {
        // Looks back past whitespace and at most one '(', so both 'top :n' and 'top (:n)' are
        // recognized; the value is then written as an int literal, e.g. a long 5 becomes the int
        // literal for 5.
        var preIndex = GetPreNonNullTokenIndex(tokens, tokenIndex - 1);
        if ("(".Equals(tokens[preIndex])) preIndex = GetPreNonNullTokenIndex(tokens, preIndex - 1);

        if (preIndex >= 0 && "top".Equals(tokens[preIndex], StringComparison.OrdinalIgnoreCase))
        {
            TypeMapping typeMapping = _typeMapper.FindMapping(typeof(int));
            value = ValueConvert.Convert(value, typeof(int));
            tokens[tokenIndex] = typeMapping.GenerateSqlLiteral(value);
            return true;
        }

        return false;
    }

    /// <summary>
    /// The base lists no functions, so TryReplaceFuncParameterWithLiteral never matches unless a
    /// subclass returns lower-case names.
    /// </summary>
    protected virtual IList<string> GetFunctionList()
    {
        return new List<string>();
    }

    protected void ReBuildParameterToken(IList<string> tokens, int tokenIndex, IAdoDbParameter dbParameter,
        IList<IAdoDbParameter> notBoundParmeters, string functionName, bool useIsOperatorWhenNullValue,
        bool disableBind)
    {
        // The token always becomes the generated parameter name first; output, return and byte[]
        // parameters stop here, keep the placeholder and stay in BoundParameters.
        tokens[tokenIndex] = dbParameter.ParameterName;
        if (!CanBind(dbParameter))
            return;
        // A null value compared with '=' or '<>' becomes an IS NULL or IS NOT NULL test, since
        // comparing with NULL is never true in SQL; the parameter is then kept out of binding.
        if (useIsOperatorWhenNullValue && dbParameter.Value == null)
        {
            ReplaceEqualOperatorWithIs(tokens, tokenIndex - 1);
            tokens[tokenIndex] = "null";
            if (!notBoundParmeters.Contains(dbParameter)) notBoundParmeters.Add(dbParameter);
        }
        else
        {
            tokens[tokenIndex] = dbParameter.ParameterName;
            // With binding disabled, every bindable value is inlined: null becomes the keyword and
            // anything else a literal from ReplaceParameterWithLiteral; the parameter is recorded
            // once as not bound.
            if (disableBind)
            {
                if (dbParameter.Value == null)
                    tokens[tokenIndex] = "null";
                else
                    ReplaceParameterWithLiteral(tokens, tokenIndex, dbParameter, functionName);

                if (!notBoundParmeters.Contains(dbParameter)) notBoundParmeters.Add(dbParameter);
            }
        }
    }

    /// <summary>
    /// Only input parameters whose CLR type is not byte[] can be inlined or turned into null tests;
    /// all others are always sent as bound parameters.
    /// </summary>
    protected bool CanBind(IAdoDbParameter dbParameter)
    {
        return dbParameter.Direction == ParameterDirection.Input && dbParameter.ClrType != typeof(byte[]);
    }

    protected bool IsParameter(string token)
    {
        if (token.Length > 1)
        {
            var first = token[0];
            var second = token[1];
            if (Equals(first, '@') || Equals(first, ':') || Equals(first, _helper.ParameterIdentifier))
                return first != second;

            if (token.Length == 2)
                if ('N'.Equals(first) && '?'.Equals(second))
                    return true;
        }
        else if (token.Length == 1)
        {
            if ('?'.Equals(token[0])) return true;

            if (_helper.IsParameterPlaceholder(token[0])) return true;
        }

        return false;
    }

    private PbCrudSqlInfo InternalParse(string sqlText,
        Dictionary<string, IAdoDbParameter> parameters,
        object[] values, bool useIsOperatorWhenNullValue,
        bool ignoreCreateParam,
        bool diableBind, bool useParameterName = false)
    {
        // pbSqlTokens is copied before any rewriting, so it keeps the original text except where a
        // parameter token is later replaced with ':name'.
        var tokenizer = new SqlSyntaxTokenizer(sqlText);
        IList<string> tokens = tokenizer.Tokens;
        List<string> pbSqlTokens = tokens.ToList();
        var notBoundParmeters = new List<IAdoDbParameter>();
        var placeHolderParameters = new List<IAdoDbParameter>();
        // Counts every parameter token, named or not, and serves as the value position for
        // GetNameFromParameter.
        var noPlaceNameParamIndex = 0;
        // A stack of enclosing function calls, each with its own stack of open parentheses;
        // currentFuncParameter is the innermost call, and its Key is passed as the function name
        // when a parameter is rewritten.
        var functions = new Stack<KeyValuePair<string, Stack<char>>>();
        var currentFuncParameter = new KeyValuePair<string, Stack<char>>();
        for (var i = 0; i < tokens.Count; i++)
        {
            var isParameter = false;
            var parameterName = string.Empty;
            var token = tokens[i];
            if (IsParameter(token))
            {
                isParameter = true;
                // With binding on, 'N?' is handled as a plain '?'; with binding off it stays 'N?'.
                if (IsUnicodeParameter(token) && !diableBind) token = "?";

                // '?' and 'N?' get a name from the current map size, e.g. 'P2' when two parameters
                // are already known; a prefixed token drops its first character, so ':id' becomes
                // 'id'.
                parameterName = token.Length > 1 && !IsUnicodeParameter(token) ? token[1..] : $"P{parameters.Count}";
            }

            // Any non-blank token followed by '(' opens a function scope, e.g. 'round' in
            // 'round(:a, 2)'; the '(' itself is pushed on the next iteration.
            if (IsFunction(tokens, i))
            {
                var function = new KeyValuePair<string, Stack<char>>(token, new Stack<char>());
                functions.Push(function);
                currentFuncParameter = function;
            }

            if ("(".Equals(token) && !string.IsNullOrWhiteSpace(currentFuncParameter.Key))
                currentFuncParameter.Value.Push('(');
            // Closing the last open parenthesis of the innermost function leaves its scope and
            // restores the enclosing one, or an empty key at top level; nested plain parentheses
            // are balanced on the same stack.
            if (")".Equals(token) && !string.IsNullOrWhiteSpace(currentFuncParameter.Key))
            {
                if (currentFuncParameter.Value.Count > 0) currentFuncParameter.Value.Pop();

                if (currentFuncParameter.Value.Count < 1)
                {
                    functions.Pop();
                    currentFuncParameter = functions.Count > 0 ? functions.Peek() : new KeyValuePair<string, Stack<char>>();
                }
            }

            if (isParameter)
            {
                parameters.TryGetValue(parameterName, out IAdoDbParameter? existParameter);
                // Distinct names take values in order of first appearance, because
                // parameters.Count is the value index; a repeated name reuses the parameter
                // already created.
                if (!ignoreCreateParam)
                {
                    // With useParameterName, each '?' takes its name from the value at the same
                    // position: a ParamValue name, or otherwise 'p0', 'p1' and so on.
                    if (useParameterName && "?".Equals(token))
                        parameterName = GetNameFromParameter(noPlaceNameParamIndex, values);

                    noPlaceNameParamIndex++;
                    if (!parameters.TryGetValue(parameterName, out existParameter))
                    {
                        existParameter = CreateParameter(parameters.Count, values, parameterName);
                        // CreateParameter returns null when no values were given; the token is
                        // then left untouched in both outputs.
                        if (existParameter != null)
                            parameters.Add(parameterName, existParameter);
                    }
                }

                if (existParameter != null)
                {
                    // Each distinct parameter reached through '?' (including 'N?' while binding is
                    // on) is listed once, in order of first use.
                    if (token.Length == 1 && "?".Equals(token) && !placeHolderParameters.Any(m => m.ParameterName.Equals(existParameter.ParameterName)))
                        placeHolderParameters.Add(existParameter);

                    ReBuildParameterToken(tokens, i, existParameter, notBoundParmeters, currentFuncParameter.Key,
                        useIsOperatorWhenNullValue, diableBind);
                    SetTypeNameForAdoDbParameter(existParameter);

                    // The second statement always refers to the parameter as ':name', whatever
                    // rewriting the first one received.
                    pbSqlTokens[i] = $":{parameterName}";
                }
            }
        }

        IReadOnlyDictionary<string, IAdoDbParameter> sqlParameters = parameters;
        List<IAdoDbParameter> bindParameters = parameters.Values.ToList();
        // Parameters that were inlined or turned into null tests are removed, so they are not sent
        // with the command.
        if (notBoundParmeters.Count > 0) bindParameters = bindParameters.Except(notBoundParmeters).ToList();

        // Tokens are joined with no separator; the spacing comes from the whitespace tokens
        // themselves.
        var sql = string.Join("", tokens);
        var pbSql = string.Join("", pbSqlTokens);

        return new PbCrudSqlInfo
        {
            PbSqlStatement = pbSql,
            SqlStatement = sql,
            BoundParameters = bindParameters,
            SqlParameters = sqlParameters,
            PlaceholderParameters = placeHolderParameters
        };
    }

    /// <summary>
    /// Throws when there are more parameter tokens than values; a ParamValue supplies its own name,
    /// and any other value gets 'p' plus its position, e.g. 'p1' for the second value.
    /// </summary>
    private string GetNameFromParameter(int index, object[] values)
    {
        if (index >= values.Length) throw new ArgumentException("The number of parameters does not match.");
        if (values[index] is ParamValue paramValue)
            return paramValue.Name;

        return $"p{index}";
    }

    /// <summary>
    /// Joins the element literals with ', ', each built from the element's runtime type and with
    /// NULL for null elements; a null or non-enumerable value gives an empty string.
    /// </summary>
    private string GetArrayParameterLiteral(object value)
    {
        var results = new List<string>();
        if (value != null && value is IEnumerable collection)
            foreach (var item in collection)
            {
                if (item != null)
                {
                    string itemResult = GetParameterLiteral(item.GetType(), item);
                    results.Add(itemResult);
                }
                else
                {
                    results.Add("NULL");
                }
            }

        return string.Join(", ", results);
    }

    /// <summary>
    /// Tried in order: a TOP count, then a numeric argument of a listed function, both as int
    /// literals; then a non-string collection as a comma list; otherwise a single literal of the
    /// parameter's CLR type.
    /// </summary>
    private void ReplaceParameterWithLiteral(IList<string> tokens, int tokenIndex, IAdoDbParameter dbParameter,
        string functionName)
    {
        var isReplace = TryHandleTopExpression(tokens, tokenIndex, dbParameter.Value);
        if (!isReplace && !string.IsNullOrWhiteSpace(functionName))
            isReplace = TryReplaceFuncParameterWithLiteral(tokens, tokenIndex, dbParameter.Value, functionName);

        if (!isReplace)
        {
            if (typeof(IEnumerable).IsAssignableFrom(dbParameter.ClrType) && dbParameter.ClrType != typeof(string))
            {
                tokens[tokenIndex] = GetArrayParameterLiteral(dbParameter.Value);
                return;
            }

            tokens[tokenIndex] = GetParameterLiteral(dbParameter.ClrType, dbParameter.Value);
        }
    }

    /// <summary>
    /// Positional values are used unless any value is a ParamValue, in which case the name is
    /// matched case-insensitively and a missing name throws; the index check runs first, even when
    /// ParamValues are present.
    /// </summary>
    private IAdoDbParameter CreateParameter(int index, object[] values, string name)
    {
        var parameterName = _helper.GenerateParameterName(name);
        if (values == null || values.Length == 0) return null;

        if (index >= values.Length) throw new ArgumentException("The number of parameters does not match.");

        List<ParamValue> paramValues = values.OfType<ParamValue>().ToList();
        if (paramValues.Count > 0)
        {
            ParamValue paramValue = paramValues.FirstOrDefault(m => m.Name.Equals(name, StringComparison.OrdinalIgnoreCase));
            if (paramValue != null)
            {
                var paramDbType = GetTypeName(paramValue.DataType, paramValue.Value);
                return new AdoDbParameter(parameterName, paramValue.Value, paramValue.DataType, paramValue.Direction,
                    paramDbType);
            }
            
            throw new ArgumentException("No parameter '" + name + "' found.");

        }

        // A null positional value yields an object-typed input parameter with an empty type name.
        Type type = typeof(object);

        var paramTypeName = string.Empty;
        if (values[index] != null)
        {
            type = values[index].GetType();
            paramTypeName = GetTypeName(type, values[index]);
        }

        return new AdoDbParameter(parameterName, values[index], type, ParameterDirection.Input, paramTypeName);
    }


    private bool IsFunction(IList<string> tokens, int tokenIndex)
    {
        if (!string.IsNullOrWhiteSpace(tokens[tokenIndex]))
        {
            // A function is recognized only when a later non-blank token exists and is '('; a
            // result of -1 means none was found.
            var nextValidTokenIndex = GetNextNonNullTokenIndex(tokens, tokenIndex + 1);
            if (nextValidTokenIndex > 0 && "(".Equals(tokens[nextValidTokenIndex])) return true;

            return false;
        }

        return false;
    }

    private void SetTypeNameForAdoDbParameter(IAdoDbParameter dbParameter)
    {
        // Only a blank TypeName is filled, and only on the concrete AdoDbParameter.
        if (string.IsNullOrWhiteSpace(dbParameter.TypeName))
            if (dbParameter is AdoDbParameter adoDbParameter)
            {
                var typeName = GetTypeName(adoDbParameter.ClrType, adoDbParameter.Value);
                adoDbParameter.TypeName = typeName;
            }
    }

    /// <summary>
    /// Looks back past whitespace. 'a = :p' becomes 'a  is  null', but an '=' after '&gt;', '&lt;'
    /// or '!', or with nothing before it, is left alone. '&lt;' followed by '&gt;' becomes ' is '
    /// and 'not ', giving 'a is not null'.
    /// </summary>
    private void ReplaceEqualOperatorWithIs(IList<string> tokens, int startIndex)
    {
        var validTokensIndex = GetPreNonNullTokenIndex(tokens, startIndex);
        if (validTokensIndex < 0) return;

        if ("=".Equals(tokens[validTokensIndex]))
        {
            var lastValidTokensIndex = GetPreNonNullTokenIndex(tokens, validTokensIndex - 1);
            if (lastValidTokensIndex >= 0 && !_operators.Contains(tokens[lastValidTokensIndex]))
                tokens[validTokensIndex] = " is ";
        }
        else if (">".Equals(tokens[validTokensIndex]))
        {
            var lastValidTokensIndex = GetPreNonNullTokenIndex(tokens, validTokensIndex - 1);
            if (lastValidTokensIndex >= 0 && "<".Equals(tokens[lastValidTokensIndex]))
            {
                tokens[lastValidTokensIndex] = " is ";
                tokens[validTokensIndex] = "not ";
            }
        }
    }

    private bool TryReplaceFuncParameterWithLiteral(IList<string> tokens, int tokenIndex, object value, string functionName)
    {
        // The innermost enclosing function name is trimmed and lower-cased before lookup. Only
        // values whose TypeCode lies from SByte through Decimal qualify, so bool, char, string and
        // null values fall through.
        functionName = functionName.Trim().ToLower();
        if (_useIntParamFuncs.Contains(functionName) && value != null)
        {
            var valueTypeCode = Type.GetTypeCode(value.GetType());
            if (valueTypeCode >= TypeCode.SByte && valueTypeCode <= TypeCode.Decimal)
            {
                TypeMapping typeMapping = _typeMapper.FindMapping(typeof(int));
                value = ValueConvert.Convert(value, typeof(int));
                tokens[tokenIndex] = typeMapping.GenerateSqlLiteral(value);
                return true;
            }
        }

        return false;
    }

    private int GetPreNonNullTokenIndex(IList<string> tokens, int startIndex)
    {
        // Scans backward from startIndex, skipping blank tokens; returns -1 when none remain or
        // when startIndex is negative.
        for (var i = startIndex; i >= 0; i--)
            if (!string.IsNullOrWhiteSpace(tokens[i]))
                return i;

        return -1;
    }

    private int GetNextNonNullTokenIndex(IList<string> tokens, int startIndex)
    {
        // The forward counterpart; returns -1 when only blank tokens follow.
        for (var i = startIndex; i < tokens.Count; i++)
            if (!string.IsNullOrWhiteSpace(tokens[i]))
                return i;

        return -1;
    }


    private bool IsUnicodeParameter(string token)
    {
        // True only for the exact two-character token 'N?'.
        if (token.Length == 2)
        {
            var first = token[0];
            var second = token[1];
            return 'N'.Equals(first) && '?'.Equals(second);
        }

        return false;
    }
}
