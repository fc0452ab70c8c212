/*
 * Splits a procedure or function call text into an optional return-value parameter, the routine
 * name and its argument groups. The constructor runs BuildStandardSyntax once. Tokens before the
 * name are scanned for exec keywords and a "@rc =" style prefix, BuildProcedureName joins dotted
 * and ;n name parts, and BuildParameter splits the rest at top-level commas. Any group holding
 * parentheses is marked raw, which also switches StatementType to SqlRaw. GetProcedureParameters
 * later turns each group into a typed ParamValue entry through BuildParamValue and
 * CreateParamValue, appending the return parameter last.
 */
using System.Data;
using System.Text;

namespace RalmeLia.Data;

/// <summary>
/// 存储过程语法分词器
/// </summary>
internal class RoutineSyntaxTokenizer : SqlTokenizerBase
{
    /// <summary>
    /// 存储过程名称
    /// </summary>
    protected string _procedureName;

    /// <summary>
    /// 返回值参数
    /// </summary>
    protected string _returnParameter;

    /// <summary>
    /// 参数解析
    /// 包括：
    /// 值参数
    /// 占位符标记符参数
    /// 原始参数
    /// </summary>
    protected readonly IList<KeyValuePair<ParameterType, IList<string>>> _parameters;

    /// <summary>
    /// SQL生成助手
    /// </summary>
    protected readonly ISqlGenerationHelper _helper;

    /// <summary>
    /// 构造函数
    /// </summary>
    /// <param name="sqlText">sql文本</param>
    /// <param name="helper">SQL生成助手</param>
    public RoutineSyntaxTokenizer(string sqlText, ISqlGenerationHelper helper) : base(sqlText, false)
    {
        // _parameters must exist before BuildStandardSyntax fills it; because parsing runs inside
        // this constructor, overrides of ToStandardToken and JoinRawParameter run before any
        // subclass constructor body and cannot rely on fields it sets.
        _helper = helper;
        //创建参数
        _parameters = new List<KeyValuePair<ParameterType, IList<string>>>();
        //默认为存储过程
        StatementType = SqlStatementType.Procedure;
        BuildStandardSyntax();
    }

    /// <summary>
    /// 语句类型
    /// </summary>
    public SqlStatementType StatementType { get; private set; }

    /// <summary>
    /// 原始参数
    /// </summary>
    public string RawParameters { get; private set; }

    /// <summary>
    /// 获取存储过程名称
    /// </summary>
    /// <returns></returns>
    public virtual string GetProcedureName()
    {
        return _procedureName;
    }

    /// <summary>
    /// 获取存储过程参数
    /// </summary>
    /// <returns></returns>
    public IReadOnlyList<KeyValuePair<ParameterType, ParamValue>> GetProcedureParameters()
    {
        var parameters = new List<KeyValuePair<ParameterType, ParamValue>>();

        foreach (var parameter in _parameters)
        {
            // Groups are read by size: one token is a bare value or parameter, three or more is
            // name = value with an optional direction, or a raw expression, and a group of exactly
            // two tokens adds no entry.
            if (parameter.Value.Count < 1)
            {
                continue;
            }
            if (parameter.Value.Count == 1)
            {
                var kv = BuildParamValue(parameter.Value[0]);
                parameters.Add(kv);
            }
            else if (parameter.Value.Count >= 3)
            {
                var kv = BuildParamValue(parameter);
                parameters.Add(kv);
            }
        }
        // The return parameter is appended last; a lone placeholder gives an unnamed return value,
        // otherwise the helper identifier is dropped, so with identifier @ the token @rc gives rc.
        if (!string.IsNullOrWhiteSpace(_returnParameter))
        {
            //@p1
            //@p1 = @p2
            //@p1 =p2
            //@p1 = 'value' output
            var placeholder = IsParameterPlaceholder(_returnParameter) ? string.Empty : GetParameterNameWithoutIdentifier(_returnParameter);
            parameters.Add(new KeyValuePair<ParameterType, ParamValue>(ParameterType.Parameter, ParamValue.ReturnValue<object>(placeholder)));
        }

        return parameters;
    }

    /// <summary>
    /// 构建参数值
    /// </summary>
    /// <param name="token">原始值</param>
    /// <returns></returns>
    protected virtual KeyValuePair<ParameterType, ParamValue> BuildParamValue(string token)
    {
        var parameterType = ParameterType.Value;
        ParamValue paramValue;
        // Example with identifier @: token @id gives a Parameter entry named id with no value, a
        // one-character placeholder gives an unnamed Parameter entry, and 42 gives a Value entry
        // holding the text 42.
        if (IsParameterPlaceholder(token) || IsParameter(token))
        {
            parameterType = ParameterType.Parameter;
            var parameterName = token.Length > 1 ? GetParameterNameWithoutIdentifier(token) : string.Empty;
            paramValue = CreateParamValue(parameterName, null, string.Empty);
        }
        else
        {
            paramValue = CreateParamValue(string.Empty, token, string.Empty);
        }

        return new KeyValuePair<ParameterType, ParamValue>(parameterType, paramValue);
    }

    /// <summary>
    /// 构建参数值
    /// </summary>
    /// <param name="parameter">原始值</param>
    /// <returns></returns>
    protected virtual KeyValuePair<ParameterType, ParamValue> BuildParamValue(KeyValuePair< ParameterType,IList<string>> parameter)
    {
        ParameterType parameterType = ParameterType.Value;
        ParamValue paramValue;
        if (parameter.Key == ParameterType.Raw)
        {
            string name = string.Empty;
            // For name = expression, the name and "=" are left out of a copy of the token list,
            // so the group stored in _parameters stays whole.
            if (parameter.Value[1].Equals("="))
            {
                name = GetParameterNameWithoutIdentifier(parameter.Value[0]);
                parameter = new KeyValuePair<ParameterType, IList<string>>(parameter.Key, parameter.Value.Skip(2).ToList());
            }
            // Tokens are joined with no separator, so the group f ( 1 ) with no name yields the
            // text f(1).
            var text = string.Concat(parameter.Value);
            paramValue = ParamValue.New<string>(name, text, ParameterDirection.Input);
            //set parameter type
            parameterType = ParameterType.Raw;
        }
        else
        {
            //存在参数名称
            var value = parameter.Value[2];
            // A non-raw group is read by position: token 2 is the value and token 3, if present,
            // the direction. Example: @a = @b output gives name a, a cleared value, type Parameter
            // and direction Output.
            var direction = string.Empty;

            if (IsParameterPlaceholder(value) || IsParameter(value))
            {
                // A placeholder or parameter-name value means the caller supplies it, so the parsed
                // value is cleared and the entry becomes a parameter.
                value = null;
                parameterType = ParameterType.Parameter;
            }

            if (parameter.Value.Count > 3)
            {
                direction = parameter.Value[3];
            }

            paramValue = CreateParamValue(parameter.Value[0], value, direction);
        }

        return new KeyValuePair<ParameterType, ParamValue>(parameterType, paramValue);
    }

    /// <summary>
    /// 统一化标记值
    /// 大小写统一
    /// </summary>
    /// <param name="token">原始的标记值</param>
    /// <returns></returns>
    protected virtual string ToStandardToken(string token)
    {
        // exec and execute become empty in any letter case, so callers skip them like blank
        // tokens.
        if ("exec".Equals(token, StringComparison.OrdinalIgnoreCase) || "execute".Equals(token, StringComparison.OrdinalIgnoreCase))
        {
            token = string.Empty;
        }
        return token;
    }

    /// <summary>
    /// 获取传输方向
    /// </summary>
    /// <param name="token"></param>
    /// <returns></returns>
    protected ParameterDirection GetDirection(string token)
    {
        // Only output, in any case, maps to Output; any other word, out included, gives Input.
        if ("output".Equals(token, StringComparison.OrdinalIgnoreCase))
        {
            return ParameterDirection.Output;
        }
        return ParameterDirection.Input;
    }

    /// <summary>
    /// 是否是参数
    /// </summary>
    /// <param name="token"></param>
    /// <returns></returns>
    protected bool IsParameter(string token)
    {
        if (token.Length > 1)
        {
            var first = token[0];
            var second = token[1];

            // A leading @, : or the helper's identifier marks a parameter unless the second
            // character repeats the first, so @id qualifies but @@ROWCOUNT does not; one-character
            // tokens never do.
            if (Equals(first, '@') || Equals(first, ':') || Equals(first, _helper.ParameterIdentifier))
            {
                return first != second;
            }
        }
        return false;
    }

    /// <summary>
    /// 是否是参数占位符
    /// </summary>
    /// <param name="token">原始参数</param>
    /// <returns></returns>
    protected virtual bool IsParameterPlaceholder(string token)
    {
        // Only one-character tokens can be placeholders; which characters count is left to the
        // helper.
        return token.Length == 1 && _helper.IsParameterPlaceholder(token[0]);
    }

    /// <summary>
    /// 获取参数名，不包含前置识别符
    /// </summary>
    /// <param name="token">原始参数</param>
    /// <returns></returns>
    protected virtual string GetParameterNameWithoutIdentifier(string token)
    {
        // Only the helper's own identifier is stripped, one character at most; a token starting
        // with : keeps it when the identifier differs.
        if (token.Length > 0 && token[0] == _helper.ParameterIdentifier)
        {
            return token.Substring(1);
        }
        return token;
    }

    /// <summary>
    /// 合并原始参数
    /// </summary>
    /// <param name="rawParameter">初始原始参数</param>
    /// <param name="tokens">所有参数</param>
    /// <param name="index">当前位置</param>
    /// <returns></returns>
    protected virtual string JoinRawParameter(string rawParameter, IList<string> tokens, int index)
    {
        var tokenItem = tokens[index];
        return rawParameter += tokenItem;
    }

    /// <summary>
    /// 构建合理的存储过程语法
    /// </summary>
    /// <returns></returns>
    private void BuildStandardSyntax()
    {
        var tokens = GetTokens();
        for (var i = 0; i < tokens.Count; i++)
        {
            var rawToken = tokens[i];
            var copyToken = ToStandardToken(rawToken);

            if (string.IsNullOrWhiteSpace(copyToken))
            {
                continue;
            }

            // Until a name is found, a bare 1 is ignored, a token followed by = (blank tokens
            // skipped) becomes the return parameter, a lone = is skipped, and the first other
            // token starts the name. Example: exec @rc = dbo.p @a = 1 sets the return parameter
            // @rc and the name dbo.p, and parses arguments from @a.
            if (string.IsNullOrWhiteSpace(_procedureName))
            {
                //没找到存储过程名称
                if ("1".Equals(copyToken))
                {
                    //存储过程返回值
                    continue;
                }
                var nextToken = GetNextNotEmptyToken(i + 1, tokens);
                if ("=".Equals(nextToken, StringComparison.OrdinalIgnoreCase))
                {
                    _returnParameter = rawToken;
                    //存储过程返回值
                    continue;
                }

                if (rawToken.Equals("="))
                {
                    continue;
                }

                _procedureName = BuildProcedureName(tokens, ref i);
                continue;
            }

            // The first non-blank token after the name hands every remaining token to
            // BuildParameter, and the loop ends.
            BuildParameter(tokens, i);
            break;
        }
    }

    /// <summary>
    /// Returns the first non-blank token at or after index; past the end it gives an empty string,
    /// and if only blank tokens remain it gives the last of them.
    /// </summary>
    private string GetNextNotEmptyToken(int index, IList<string> tokens)
    {
        if (index >= tokens.Count)
        {
            return string.Empty;
        }
        var nextToken = tokens[index];

        while (string.IsNullOrWhiteSpace(nextToken))
        {
            index++;
            if (index >= tokens.Count)
            {
                break;
            }
            nextToken = tokens[index];
        }
        return nextToken;
    }

    /// <summary>
    /// 构建参数名称
    /// </summary>
    /// <param name="rawTokens">原始的所有token</param>
    /// <param name="startIndex">参数起始位置</param>
    private void BuildParameter(IList<string> rawTokens, int startIndex)
    {
        var nodeList = new List<string>();

        var brackets = new Stack<string>();

        //raw parameters
        var rawParameter = string.Empty;
        var isRawType = false;

        for (var i = startIndex; i < rawTokens.Count; i++)
        {
            var rawToken = rawTokens[i];

            var copyToken = rawToken;

            // A ( seen while nothing has been collected yet, such as the one opening p(@a,@b), is
            // dropped, and so is any ) with no open bracket, such as its match at the end; neither
            // reaches rawParameter or a group.
            if (string.IsNullOrWhiteSpace(rawParameter) && rawToken.Equals("("))
            {
                //原始参数为空时跳过左括号
                continue;
            }
            else if (brackets.Count < 1 && rawToken.Equals(")")) //括号为0，遇到）直接跳过
            {
                continue;
            }
            else
            {
                // From here every token is appended to rawParameter, commas included. Parentheses
                // mark the group raw, set StatementType to SqlRaw and are tracked on the stack, a
                // ( being pushed and a ) popping it, while other tokens pass through
                // ToStandardToken.
                if (brackets.Count >= 1 || !rawToken.Equals(")"))
                {
                    if (!rawToken.Equals(")") || brackets.Count >= 1)
                    {
                        rawParameter = JoinRawParameter(rawParameter, rawTokens, i);
                    }

                    if (brackets.Count >= 1 || !rawToken.Equals(")"))
                    {
                        if (rawToken.Equals("(") || rawToken.Equals(")"))
                        {
                            StatementType = SqlStatementType.SqlRaw;
                            isRawType = true;

                            //出栈
                            if (brackets.Count > 0 && !brackets.Peek().Equals(rawToken))
                            {
                                brackets.Pop();
                            }
                            else //入栈
                            {
                                brackets.Push(rawToken);
                            }
                        }
                        else
                        {
                            copyToken = ToStandardToken(rawToken);
                        }
                    }
                }

                // Blank tokens join a group only once it is raw, and a comma outside brackets
                // closes the current group. Example: p(@a,f(1)) yields a Parameter group [@a] and
                // a Raw group [f, (, 1, )], with RawParameters @a,f(1).
                if (!string.IsNullOrWhiteSpace(copyToken) || isRawType)
                {
                    if (rawToken == "," && brackets.Count < 1)
                    {
                        var type = isRawType ? ParameterType.Raw : ParameterType.Parameter;
                        _parameters.Add(new KeyValuePair<ParameterType, IList<string>>(type, nodeList));
                        isRawType = false;
                        nodeList = new List<string>();
                        continue;
                    }
                    else
                    {
                        nodeList.Add(copyToken);
                    }
                }
            }
        }

        //last node
        if (nodeList.Count > 0)
        {
            // The last group has no comma after it, so it is added here unless it is empty.
            var type = isRawType ? ParameterType.Raw : ParameterType.Parameter;
            _parameters.Add(new KeyValuePair<ParameterType, IList<string>>(type, nodeList));
        }

        //set raw parameters
        RawParameters = rawParameter;
    }

    /// <summary>
    /// 构建存储过程名称
    /// </summary>
    /// <param name="tokens">所有标记符</param>
    /// <param name="index">当前位置</param>
    /// <returns>存储过程名称</returns>
    private string BuildProcedureName(IList<string> tokens, ref int index)
    {
        // Dotted parts are joined while the next token is a dot, and index ends on the last token
        // consumed so the caller resumes after it. Example: db..p gives db..p, since a second dot
        // steps index back one so it is appended on the next pass. A following ; and the token
        // after it are appended too, so p;1 gives p;1.
        var nameBuilder = new StringBuilder(tokens[index]);

        if (tokens.Count > (index + 1))
        {
            //package name or '.'
            var nextToken = tokens[index + 1];
            while (nextToken == ".")
            {
                nameBuilder.Append(nextToken);
                //seek to next
                index = index + 2;
                nextToken = tokens[index];

                if (nextToken == ".") //error,reset postion
                {
                    index = index - 1;
                    continue;
                }
                else //set procedure name
                {
                    nameBuilder.Append(nextToken);
                    if (tokens.Count <= (index + 1))
                    {
                        break;
                    }
                    else
                    {
                        nextToken = tokens[index + 1];
                    }
                }
            }
            if (";".Equals(nextToken))
            {
                index++;
                nameBuilder.Append(nextToken);
                if (tokens.Count > (index + 1))
                {
                    nextToken = tokens[++index];
                    nameBuilder.Append(nextToken);
                }
            }
        }

        return nameBuilder.ToString();
    }

    /// <summary>
    /// 裁剪引号
    /// </summary>
    /// <param name="text">原始字符串</param>
    /// <param name="value">裁剪后的值</param>
    /// <returns></returns>
    protected bool TryTrimQuoteCharacter(string text, out string value)
    {
        value = text;
        if (string.IsNullOrWhiteSpace(text))
        {
            return false;
        }

        //以单引号包裹
        if (text.StartsWith("'") && text.EndsWith("'"))
        {
            // Only the outer pair is removed and a doubled quote inside stands for one, so
            // 'it''s' yields it's.
            value = text.Substring(1, text.Length - 2).Replace("''", "'");
            return true;
        }

        //以双引号包裹
        if (text.StartsWith("\"") && text.EndsWith("\""))
        {
            value = text.Substring(1, text.Length - 2).Replace("\"\"", "\"");
            return true;
        }

        return false;
    }

    /// <summary>
    /// 创建参数对象
    /// </summary>
    /// <param name="parameterName">参数名称</param>
    /// <param name="value">参数值</param>
    /// <param name="direction">参数方向</param>
    /// <returns></returns>
    private ParamValue CreateParamValue(string parameterName, string value, string direction)
    {
        parameterName = GetParameterNameWithoutIdentifier(parameterName);
        ParamValue paramValue;

        var paramterDirection = string.IsNullOrWhiteSpace(direction) ? ParameterDirection.Input : GetDirection(direction);

        // Quoted text is checked before null, so 'null' gives the string null while an unquoted
        // null or NULL gives a null value; any other text, or a null value, is kept as is, with
        // Input direction when none is given.
        if (value != null && TryTrimQuoteCharacter(value, out var copyString))
        {
            paramValue = ParamValue.New<string>(parameterName, copyString, paramterDirection);
        }
        else if ("null".Equals(value, StringComparison.OrdinalIgnoreCase))
        {
            paramValue = ParamValue.New<object>(parameterName, null, paramterDirection);
        }
        else
        {
            paramValue = ParamValue.New<object>(parameterName, value, paramterDirection);
        }

        return paramValue;
    }
}
