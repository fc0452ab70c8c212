/*
 * Pairs a SqlKeywords value with token text taken from its string form; the string constructor
 * parses the text first, and Type is always Keyword.
 */
using System;

namespace RalmeLia.Data;

public class SqlKeywordToken : SqlToken
{
    public SqlKeywordToken(SqlKeywords keyword)
        : base(keyword.ToString())
    {
        this.Keyword = keyword;
    }

    public SqlKeywordToken(String text)
        : this(SqlKeywords.Parse(text))
    { }

    public SqlKeywords Keyword { get; }

    public override SqlTokenType Type { get { return SqlTokenType.Keyword; } }
}
