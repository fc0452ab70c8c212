/*
 * Base for parsers that turn a procedure or function call text into ProcedureInfo; subclasses
 * supply TryParse and TryParseAsync and may override the virtual hooks. TryMergeRawParameters
 * walks the tokenizer's parsed entries against the database parameter schema and builds a
 * renumbered parameter list. Along the way it expands each raw entry's ? marks into new
 * placeholders through ParseRawParameter and converts literal values to each schema parameter's
 * CLR type through ChangeValueType. IsSchemaMatch checks supplied argument values against schema
 * types, and GetTypeName with ConfigDbParm lets a subclass attach database type names.
 */
namespace RalmeLia.Data;

/// <summary>
/// 存储过程、函数语法解析器
/// </summary>
internal abstract class RoutineSyntaxParser
{
    /// <summary>
    /// DataContext对象
    /// </summary>
    protected readonly DataContext _dataContext;

    /// <summary>
    /// 尝试解析存储过程或函数
    /// </summary>
    /// <param name="sqlText">存储过程/函数原始名</param>
    /// <param name="isRpc">是否是存储过程</param>
    /// <param name="helper">SQL生成助手</param>
    /// <param name="parameters">参数值</param>
    /// <param name="procedureInfo">存储过程/函数信息</param>
    /// <returns></returns>
    public abstract bool TryParse(string sqlText, bool isRpc, ISqlGenerationHelper helper, object[] parameters, out ProcedureInfo procedureInfo);

    /// <summary>
    /// 尝试解析存储过程或函数
    /// </summary>
    /// <param name="sqlText">存储过程/函数原始名</param>
    /// <param name="isRpc">是否是存储过程</param>
    /// <param name="helper">SQL生成助手</param>
    /// <param name="parameters">参数值</param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    public abstract Task<ProcedureInfo> TryParseAsync(string sqlText, bool isRpc, ISqlGenerationHelper helper, object[] parameters, CancellationToken cancellationToken);

    /// <summary>
    /// 构造函数
    /// </summary>
    /// <param name="dataContext"></param>
    public RoutineSyntaxParser(DataContext dataContext)
    {
        _dataContext = dataContext;
    }

    /// <summary>
    /// 是否需要追加返回值参数
    /// </summary>
    protected virtual bool IsNeedAppendReturnParameter => true;

    /// <summary>
    /// 获取语法分析器
    /// </summary>
    /// <param name="sqlText">SQL文本</param>
    /// <param name="helper">SQL帮助类</param>
    /// <returns></returns>
    protected virtual RoutineSyntaxTokenizer GetSqlSyntaxTokenizer(string sqlText, ISqlGenerationHelper helper)
    {
        // Virtual so a subclass can return a tokenizer subclass with its own ToStandardToken or
        // JoinRawParameter rules.
        return new RoutineSyntaxTokenizer(sqlText, helper);
    }

    /// <summary>
    /// 尝试合相并原始参数
    /// </summary>
    /// <param name="rawParameters">原始参数</param>
    /// <param name="procedureParameters">存储过程解析后的参数</param>
    /// <param name="dbParameters">数据库参数Schema</param>
    /// <param name="helper">SQL生成助手</param>
    /// <param name="mergedRawParameters">合并后的原始参数</param>
    /// <param name="mergedParameters">合并后的数据库参数</param>
    /// <returns></returns>
    protected bool TryMergeRawParameters(string rawParameters, IReadOnlyList<KeyValuePair<ParameterType, ParamValue>> procedureParameters, IReadOnlyList<IAdoDbParameter> dbParameters, ISqlGenerationHelper helper,
        out string mergedRawParameters, out IReadOnlyList<IAdoDbParameter> mergedParameters)
    {
        //raw parameters
        mergedRawParameters = rawParameters;

        //merge parameters
        var mergedList = new List<IAdoDbParameter>();
        // The out list is the same instance filled below, so on a false return the caller still
        // holds the entries merged before the failing one, and mergedRawParameters stays the
        // unchanged input.
        mergedParameters = mergedList;

        //new m_dbParameters,there no include all raw parameter
        var map = dbParameters.ToDictionary(x => x.ParameterName[1..], x => x, StringComparer.OrdinalIgnoreCase);
        var matchedAdoParameters = new List<IAdoDbParameter>();

        //move count
        var moveCount = 0;

        //procedure parameters
        for (var i = 0; i < procedureParameters.Count; i++)
        {
            // Plain literal entries add no parameter of their own.
            if (procedureParameters[i].Key == ParameterType.Value)
            {
                continue;
            }

            // A raw entry adds one new parameter per ? in its text, numbered from the current
            // merged count, and moveCount grows by that count minus one so later schema positions
            // shift past the extra slots. Example: a raw entry with two ? marks at merged count 0
            // adds P0 and P1 and sets moveCount to 1, so a following schema parameter at Position
            // 1 is emitted at position 2.
            if (procedureParameters[i].Key == ParameterType.Raw)
            {
                //重新生成行首参数
                var addedParameters = ParseRawParameter(procedureParameters[i].Value, helper, mergedList.Count);
                if (addedParameters.Count > 0)
                {
                    mergedList.AddRange(addedParameters);
                    moveCount += addedParameters.Count - 1;
                }
                continue;
            }
            //current parameter
            var currentParameter = procedureParameters[i].Value;

            //ado db parameter
            IAdoDbParameter adoDbParameter;


            // An unnamed entry is matched by position, using its index i in the parsed list
            // (skipped literal and raw entries included) as the schema index; an index past the
            // schema's end fails the merge.
            if (string.IsNullOrWhiteSpace(currentParameter.Name))
            {
                if (i < dbParameters.Count)
                {
                    adoDbParameter = dbParameters[i];
                }
                else
                {
                    //参数个数覆盖错误
                    return false;
                }
            }
            else
            {
                // The map is keyed by each schema name minus its first character, ignoring case,
                // so entry a matches schema @A; a name with no match fails the merge, and two
                // schema names equal after trimming make ToDictionary throw.
                if (!map.TryGetValue(currentParameter.Name, out var foundParameter))
                {
                    return false;
                }

                adoDbParameter = foundParameter;
            }

            //value
            var value = ChangeValueType(currentParameter.Value, adoDbParameter.ClrType, adoDbParameter.TypeName);

            //add adb parameter
            var dbParm = new AdoDbParameter(helper.GenerateParameterName("P" + mergedList.Count), value, adoDbParameter.ClrType, adoDbParameter.Direction, GetTypeName(adoDbParameter), position: ((AdoDbParameter)adoDbParameter).Position + moveCount);
            matchedAdoParameters.Add(adoDbParameter);
            // Each emitted parameter is named P plus the merged count before it, takes CLR type
            // and direction from the schema entry, and its position cast requires that entry to be
            // an AdoDbParameter.
            mergedList.Add(dbParm);
        }

        // Every parsed entry's value is passed on, literal and raw ones included; the base
        // BuildRawParameter returns the raw text unchanged.
        var values = procedureParameters.Select(m => m.Value).ToList();
        mergedRawParameters = BuildRawParameter(rawParameters, values, dbParameters, mergedParameters);

        return true;
    }

    /// <summary>
    /// 构造原始的语句参数
    /// </summary>
    /// <param name="rawParameter">初始原始参数</param>
    /// <param name="procedureParameters">解析后的存储过程参数</param>
    /// <param name="dbParameters">数据库参数Schema</param>
    /// <param name="mergedParameters">合并后的数据库操作参数</param>
    /// <returns></returns>
    protected virtual string BuildRawParameter(string rawParameter, IReadOnlyList<ParamValue> procedureParameters, IReadOnlyList<IAdoDbParameter> dbParameters, IReadOnlyList<IAdoDbParameter> mergedParameters)
    {
        return rawParameter;
    }

    /// <summary>
    /// 改变值的类型
    /// </summary>
    /// <param name="value">传入参数</param>
    /// <param name="clrType">参数.net类型</param>
    /// <param name="typeName">参数类型名称</param>
    /// <returns>原始值</returns>
    protected virtual object? ChangeValueType(object? value, Type clrType, string typeName)
    {
        if (value == null)
        {
            return value;
        }

        // For string targets an N-prefixed quoted literal loses the N and its outer quotes, so
        // N'abc' becomes abc, while Nabc or plain 'abc' stay as they are.
        if (Type.GetTypeCode(clrType) == TypeCode.String)
        {
            var result = ValueConvert.Convert<string>(value);
            if (result.StartsWith("N"))
            {
                var temp = result.Substring(1);
                if (temp.StartsWith("'") && temp.EndsWith("'"))
                {
                    result = temp.Substring(1, temp.Length - 2);
                }
            }
            value = result;
        }
        else
        {
            // A bool target first turns integer text into an int, so "1" reaches the final
            // conversion as the number 1 rather than as text.
            if (clrType == typeof(bool) && value != null && int.TryParse(ValueConvert.Convert<string>(value), out var i))
            {
                value = i;
            }


            value = ValueConvert.Convert(value, clrType);
        }

        return value;
    }

    /// <summary>
    /// 获取参数类型名称
    /// </summary>
    /// <param name="adoDbParameter"></param>
    /// <returns></returns>
    protected virtual string GetTypeName(IAdoDbParameter adoDbParameter)
    {
        // The base adds no type name; overrides feed both merged parameters and ConfigDbParm.
        return string.Empty;
    }

    /// <summary>
    /// 配置相关的参数属性
    /// </summary>
    /// <param name="dbParameter"></param>
    protected void ConfigDbParm(IAdoDbParameter dbParameter)
    {
        // Only the concrete AdoDbParameter gets a TypeName; other implementations are left
        // unchanged.
        if (dbParameter is AdoDbParameter adoParmeter)
        {
            adoParmeter.TypeName = GetTypeName(adoParmeter);
        }
    }

    /// <summary>
    /// 参数类型和传入值是否匹配
    /// </summary>
    /// <param name="dbParameters">数据库参数信息</param>
    /// <param name="paramters">参数值</param>
    /// <returns>true 类型一致,false 类型不一致</returns>
    protected bool IsSchemaMatch(IList<IAdoDbParameter> dbParameters, object?[] paramters)
    {
        var match = true;
        // paramters[i] is read for each schema entry, so the value array must be at least as long
        // as the schema list; the loop stops at the first mismatch.
        for (var i = 0; i < dbParameters.Count; i++)
        {
            if (!IsTypeMatch(dbParameters[i].ClrType, paramters[i]))
            {
                match = false;
                break;
            }
        }

        return match;
    }

    /// <summary>
    /// 类型是否匹配
    /// </summary>
    /// <param name="type">类型</param>
    /// <param name="value">值</param>
    /// <returns></returns>
    private bool IsTypeMatch(Type type, object? value)
    {
        // A missing value or type counts as a match.
        if (value == null || type == null)
        {
            return true;
        }
        // Nullable wrappers are removed so an int? schema type matches a boxed int.
        var lhsType = Nullable.GetUnderlyingType(type) ?? type;
        var rhsType = Nullable.GetUnderlyingType(value.GetType()) ?? value.GetType();

        if (lhsType == rhsType)
        {
            return true;
        }

        var lhsTypeCode = Type.GetTypeCode(lhsType);
        var rhsTypeCode = Type.GetTypeCode(rhsType);

        // Numeric widening by TypeCode order (SByte, Byte, Int16, UInt16, Int32, UInt32, Int64,
        // UInt64, Single, Double, Decimal): a value matches when its code is not above the
        // target's and is above Char. Example: a long target with an int value compares 11 with 9
        // and matches; an int target with a long value fails, and bool or char values never pass
        // here.
        if (lhsTypeCode is >= TypeCode.SByte and <= TypeCode.Decimal && rhsTypeCode <= lhsTypeCode && rhsTypeCode > TypeCode.Char)
        {
            return true;
        }

        return false;

    }

    /// <summary>
    /// 通过原始参数构建合法的params数组
    /// </summary>
    /// <param name="paramValue">原始参数封装信息</param>
    /// <param name="helper">SQL生成助手</param>
    /// <param name="startIndex">开始位置</param>
    /// <returns></returns>
    private IList<IAdoDbParameter> ParseRawParameter(ParamValue paramValue, ISqlGenerationHelper helper, int startIndex)
    {
        // Only tokens equal to ? count; each becomes an untyped input parameter with no value,
        // named and positioned from startIndex upward, so startIndex 2 with two marks yields P2
        // and P3 at positions 2 and 3.
        var tokenizer = new SqlSyntaxTokenizer(ValueConvert.Convert<string>(paramValue.Value));
        var parameters = new List<IAdoDbParameter>();

        foreach (var token in tokenizer.Tokens)
        {
            if ("?".Equals(token))
            {
                AdoDbParameter adoDbParameter = new AdoDbParameter(helper.GenerateParameterName("P" + startIndex), null, typeof(object), System.Data.ParameterDirection.Input);

                adoDbParameter.Position = startIndex;
                parameters.Add(adoDbParameter);
                startIndex += 1;
            }
        }

        return parameters;
    }
}
