/*
 * Options handed to sub-visitors of one for-query, recording each part's used parameters
 * separately and writing them all back to the wrapped options at the end.
 */
using System.Collections.Generic;
using RalmeLia.Expressions;
using System.Linq.Expressions;

namespace DallaVo.Data;

internal class ForQuerySubOptions : CompileParserOptions
{
    private ParameterExpression _sub;
    private readonly CompileParserOptions _options;
    private readonly List<ParameterExpression> _stashes;

    public ForQuerySubOptions(CompileParserOptions options) : base(options.Expression, options.SourceKind, options.DeclaredType, options.DataSource, options.CustomData)
    {
        _options = options;
        _stashes = new List<ParameterExpression>();
    }

    /// <summary>
    /// Moves the current used parameters into the stash and clears them, so the next part starts
    /// with an empty list; the sub-model parameter is remembered first because Clean resets it.
    /// </summary>
    public void Stash()
    {
        _sub = SubModelParameter ?? _sub; //先紀錄 Sub 參數
        _stashes.AddRange(UsedParameters);
        Clean();
    }

    public void Flush() //拷貝後清除，寫入到原始的設定，原參數設定為 Sub Model
    {
        Stash();
        foreach (var stash in _stashes)
        {
            var isSub = stash == _sub;
            _options.AddUsedParameter(stash, isSub);
        }
        _sub = null;
        _stashes.Clear();
    }

    public void RemoveSubParameter()
    {
        if (SubModelParameter is not null)
        {
            _useds.Remove(SubModelParameter);
            SetSubModelParameter(null);
        }
    }

    private void Clean()
    {
        _useds.Clear();
        SetSubModelParameter(null);
    }
}
