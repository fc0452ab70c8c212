/*
 * Turns DataWindow source text into a shallow DwSyntaxTree. Parse tokenizes the whole text with
 * DwTokenizer and puts the optional export header into the root. ParseSyntax then adds one child
 * for each keyword and one for each 'Start of' binary section. Every helper advances the same
 * shared enumerator, so where one stops (on ')', ';', the next keyword or the end of input)
 * decides what its caller reads next. Moving a single MoveNext call shifts every later token.
 */
using DallaVo.Data;
using System.Text;

namespace PowerScript.Bridge;

internal class DwSyntaxTreeParser : IDwSyntaxTreeParser
{
    public DwSyntaxTree Parse(string sourceText)
    {
        var root = default(DwSyntaxTree);
        // The list enumerator's Current stays null until the first MoveNext, and ParseSyntax
        // checks that to decide whether it must advance first.
        using var dwList = DwTokenizer.ParseText(sourceText).GetEnumerator();
        // The header is only recognised as the exact sequence "$", the export header keyword, "$"
        // and one more token; any other opening yields an Unknow root and the tokens consumed here
        // are not replayed.
        if (ParseHeader(dwList, out DwToken? token, out string? name))
        {
            root = new DwSyntaxTree(0, token) { Value = name };
        }
        else
        {
            root = new DwSyntaxTree(0, "", DwTokenType.Unknow);
        }
        // After a full header, Current is the name token; ParseSyntax looks at it first and steps
        // over it unless it is a keyword or 'Start'.
        root.Items = ParseSyntax(dwList);
        return root;
    }

    /// <summary>
    /// Consumes up to four tokens and succeeds only when '$', the PBExportHeader keyword, '$' and
    /// one more token were all read. The out token is that keyword and the name is the fourth
    /// token's text, e.g. d_emp.srd.
    /// </summary>
    private bool ParseHeader(IEnumerator<DwToken> tokenizer, out DwToken? token, out string? name)
    {
        token = null;
        name = null;
        if (tokenizer.MoveNext())
        {
            if (tokenizer.Current is DwCharacter currentChar && currentChar.Text == "$")
            {
                if (tokenizer.MoveNext() && (tokenizer.Current is DwKeyword currentKeyword) && currentKeyword.IsKeyword(DwNodeType.PBExportHeader))
                {
                    if (tokenizer.MoveNext() && tokenizer.Current.Type == DwTokenType.Character
                        && tokenizer.Current.Text == "$" && tokenizer.MoveNext())
                    {
                        token = currentKeyword;
                        name = tokenizer.Current.Text;
                    }
                }
            }
        }
        return (token != null);
    }

    /// <summary>
    /// Returns the top-level nodes in input order, with one running id shared by keyword and binary
    /// nodes; tokens that start neither kind are skipped. The loop ends only when MoveNext fails,
    /// so each branch must leave Current on the last token it used or on one still to be examined.
    /// </summary>
    private List<DwSyntaxTree> ParseSyntax(IEnumerator<DwToken> tokenizer)
    {
        var list = new List<DwSyntaxTree>();
        if (tokenizer.Current == null)
        {
            tokenizer.MoveNext();
        }
        var id = 0;
        while (true)
        {
            DwSyntaxTree? item = null;
            if (tokenizer.Current is DwKeyword keyword)
            {
                item = ParseKeyword(tokenizer, keyword, id++);
                // ParseKeyword may stop on the next keyword (after a comments line); skipping the
                // MoveNext below keeps that keyword as the next item instead of swallowing it.
                if (tokenizer.Current is DwKeyword)
                {
                    list.Add(item);
                    continue;
                }
            }
            else if(tokenizer.Current.Text == "Start")
            {
                if (!tokenizer.MoveNext()) break;
                if (tokenizer.Current.Text != "of")
                {
                    // A 'Start' not followed by 'of' is dropped. The token after it is examined at
                    // the top of the loop without another MoveNext, so it can still open a node.
                    continue;
                }
                item = ParseBinaryData(tokenizer, id++);
            }

            if (item != null)
            {
                list.Add(item);
            }

            if (!tokenizer.MoveNext()) break;
        }
        return list;
    }

    /// <summary>
    /// Fills one keyword node until a ';' or ')' ends it, the input ends, or a special case breaks
    /// out. Identifier, number, string and keyword tokens become child items. Release keeps one
    /// identifier, PBExportComments keeps one identifier plus the words after it, and Data hands
    /// the rest to ParseData.
    /// </summary>
    private DwSyntaxTree ParseKeyword(IEnumerator<DwToken> tokenizer, DwKeyword keyword, int id)
    {
        var node = new DwSyntaxTree(id, keyword) { BeginPosition = keyword.BeginPosition };
        var itemid = 0;
        while (tokenizer.MoveNext())
        {
            if (tokenizer.Current.Type == DwTokenType.Identifier
                || tokenizer.Current.Type == DwTokenType.NumericLiteral
                || tokenizer.Current.Type == DwTokenType.StringLiteral
                || tokenizer.Current.Type == DwTokenType.Keyword)
            {
                var current = tokenizer.Current;
                var item = new DwSyntaxTree(itemid, current) { BeginPosition = tokenizer.Current.BeginPosition };
                if (keyword.Keyword == DwNodeType.Release && item.Type == DwTokenType.Identifier)
                {
                    node.Items.Add(item);
                    itemid++;
                    break; //语法树层级只有 1 层属性
                }
                else if (keyword.Keyword == DwNodeType.PBExportComments && item.Type == DwTokenType.Identifier)
                {
                    ParseComents(tokenizer, item);
                    node.Items.Add(item);
                    itemid++;
                    break; //语法树层级只有 1 层属性
                }
                else if (keyword.Keyword == DwNodeType.Data)
                {
                    ParseData(tokenizer, node, current);
                    break; //语法树层级只有 1 层属性
                }
                else
                {
                    // Peeks one token to decide the item's shape: an operator means name=value,
                    // ',' starts a value list, and ';' makes the word the node's Value. Any other
                    // peeked token, including '(' or ')', is consumed here, so the ';' and ')'
                    // checks below never see it.
                    if (tokenizer.MoveNext())
                    {
                        if (tokenizer.Current is DwOperator)
                        {
                            ParseItem(tokenizer, item, keyword);
                        }
                        else if (tokenizer.Current.Type == DwTokenType.Character)
                        {
                            if (tokenizer.Current.Text == ",") //column example: id(column=(type=long updatewhereclause=yes))
                            {
                                ParseData(tokenizer, node, current);
                                break;
                            }
                            else if (tokenizer.Current.Text == ";")
                            {
                                node.Value = current.Text; //处理　" $PBExportComments$pb6 loadform template file "　这种
                                // Breaking here skips the Add below, so the word is kept only as
                                // the node's Value, not as a child.
                                break;
                            }
                        }
                    }
                    node.Items.Add(item);
                    itemid++;
                }
            }
            else if (node.Value == null)
            {
                // The first non-value token, usually the '(' after the keyword, becomes the node's
                // Value. Only once Value is set can ';' or ')' end the node.
                node.Value = tokenizer.Current.Text;
            }
            else if (tokenizer.Current.Type == DwTokenType.Character &&
                (tokenizer.Current.Text == ";" || tokenizer.Current.Text == ")"))
            {
                break;
            }
        }
        return node;
    }

    //处理 $PBExportComments$ 情况
    private void ParseComents(IEnumerator<DwToken> tokenizer, DwSyntaxTree item)
    {
        // Appends a space and each following identifier's text to the item's Value. The first
        // non-identifier ends the loop and stays as Current; it may be the next keyword.
        while (tokenizer.MoveNext() && tokenizer.Current.Type == DwTokenType.Identifier)
        {
            item.Value += " " + tokenizer.Current.Text;
        }
    }

    /// <summary>
    /// Reads the token after '='. A '(' opens a branch whose Value is '(' and whose content goes
    /// into Items, while a word, number or keyword is taken as is. A string literal goes through
    /// TrimPbSelectEscapeCharacter for the retrieve attribute of a table node and through
    /// TrimPbExpEscapeCharacter otherwise; blank strings go through neither.
    /// </summary>
    private void ParseItem(IEnumerator<DwToken> tokenizer, DwSyntaxTree item, DwKeyword keyword)
    {
        if (tokenizer.MoveNext())
        {
            if (tokenizer.Current is DwCharacter currnetChar && currnetChar.Text == "(")
            {
                item.Value = tokenizer.Current.Text;
                ParseBranch(tokenizer, item);
            }
            else
            {
                switch (tokenizer.Current.Type)
                {
                    case DwTokenType.Identifier:
                    case DwTokenType.NumericLiteral:
                    case DwTokenType.Keyword:
                        item.Value = tokenizer.Current.Text;
                        break;
                    case DwTokenType.StringLiteral:
                        var str = (DwStringLiteral)tokenizer.Current;
                        if (keyword.Keyword == DwNodeType.Table && "retrieve".Equals(item.Name, StringComparison.OrdinalIgnoreCase))
                        {
                            var sql = str.Text;
                            if (!string.IsNullOrWhiteSpace(sql))
                            {
                                sql = sql.TrimPbSelectEscapeCharacter();
                            }
                            item.Value = sql;
                        }
                        else
                        {
                            var sql = str.Text;
                            if (!string.IsNullOrWhiteSpace(sql))
                            {
                                sql = sql.TrimPbExpEscapeCharacter();
                            }
                            item.Value = sql;
                        }
                        break;
                }
                item.EndPosition = tokenizer.Current.EndPosition;
            }
        }
    }

    /// <summary>
    /// Chooses a reader from the first token inside '(': another '(' means an argument list, a
    /// string literal means a list of strings, and any non-character token means name=value
    /// properties. Any other character, such as the ')' of '()', leaves the branch empty.
    /// </summary>
    private void ParseBranch(IEnumerator<DwToken> tokenizer, DwSyntaxTree item)
    {
        if (tokenizer.MoveNext())
        {
            switch (tokenizer.Current.Type)
            {
                case DwTokenType.Character:
                    if (tokenizer.Current.Text == "(")
                    {
                        ParseArguments(tokenizer, item);
                    }
                    break;
                case DwTokenType.StringLiteral:
                    ParseGroupBy(tokenizer, item);
                    item.EndPosition = tokenizer.Current.EndPosition;
                    break;
                default:
                    ParseProperty(tokenizer, item);
                    break;
            }
        }
    }

    /// <summary>
    /// Starts on the current string and adds every token except ',' up to ')' as a StringLiteral
    /// child whose Name and Value are its trimmed text. The continue inside this do-while still
    /// runs MoveNext. ("a", "b") gives two children and stops on ')'.
    /// </summary>
    private void ParseGroupBy(IEnumerator<DwToken> tokenizer, DwSyntaxTree item)
    {
        var id = 0;
        do
        {
            if(tokenizer.Current.Type == DwTokenType.Character)
            {
                if(tokenizer.Current.Text == ")") break;
                if(tokenizer.Current.Text == ",") continue;
            }
            var group = new DwSyntaxTree(id, tokenizer.Current.Text.Trim(), DwTokenType.StringLiteral);
            group.Value = group.Name;
            item.Items.Add(group);
            id++;
        }
        while (tokenizer.MoveNext());
    }

    /// <summary>
    /// Reads a flat list of properties. An identifier starts a child numbered by the current child
    /// count, and '=' sets that child's Value from the next token. A '(' appends tokens to the
    /// Value through the next ')', so type=char(20) gives child type with Value char(20). A ')'
    /// outside such a run ends the branch and stays as Current; other tokens are ignored.
    /// </summary>
    private void ParseProperty(IEnumerator<DwToken> tokenizer, DwSyntaxTree item)
    {
        var property = default(DwSyntaxTree);
        do
        {
            switch (tokenizer.Current.Type)
            {
                case DwTokenType.Operator:
                    if (tokenizer.Current.Text == "=" && tokenizer.MoveNext())
                    {
                        if (tokenizer.Current.Type == DwTokenType.StringLiteral)
                        {
                            var literal = (DwStringLiteral)(tokenizer.Current);
                            property!.Value = literal.ToString();
                        }
                        else
                        {
                            property!.Value = tokenizer.Current.Text;
                        }
                    }
                    break;
                case DwTokenType.Character:
                    if (tokenizer.Current.Text == "(")
                    {
                        do
                        {
                            property!.Value += tokenizer.Current.Text;
                            if (tokenizer.Current.Type == DwTokenType.Character
                                && tokenizer.Current.Text == ")")
                            {
                                break;
                            }
                        }
                        while (tokenizer.MoveNext());
                    }
                    else if (tokenizer.Current.Text == ")")
                    {
                        return;
                    }
                    break;
                case DwTokenType.Identifier:
                    property = new DwSyntaxTree(item.Items.Count, tokenizer.Current);
                    item.Items.Add(property);
                    break;
                default:
                    break;
            }
        }
        while (tokenizer.MoveNext());
    }

    /// <summary>
    /// Reads an argument list after its two opening '('. Each string literal starts an argument
    /// child, and the next identifier or keyword becomes its Value. An '=' followed by '(' collects
    /// the non-character tokens up to ')' as sub-items. (("Name", string)) gives one child Name
    /// with Value string and returns on the outer ')'.
    /// </summary>
    private void ParseArguments(IEnumerator<DwToken> tokenizer, DwSyntaxTree item)
    {
        var arg = default(DwSyntaxTree);
        var id = 0;
        while (tokenizer.MoveNext())
        {
            switch (tokenizer.Current.Type)
            {
                case DwTokenType.StringLiteral:
                    arg = new DwSyntaxTree(id, tokenizer.Current);
                    item.Items.Add(arg);
                    break;
                case DwTokenType.Identifier:
                    arg!.Value = tokenizer.Current.Text;
                    break;
                case DwTokenType.Keyword:
                    arg!.Value = tokenizer.Current.Text;
                    break;
                case DwTokenType.Operator:
                    if (tokenizer.Current.Text == "=")
                    {
                        if (tokenizer.MoveNext() && tokenizer.Current.Text == "(")
                        {
                            var iid = 0;
                            while (tokenizer.MoveNext())
                            {
                                if (tokenizer.Current.Text == ")")
                                    break;

                                if (tokenizer.Current.Type != DwTokenType.Character)
                                {
                                    var subarg = new DwSyntaxTree(iid, tokenizer.Current);
                                    arg!.Items!.Add(subarg);
                                    iid++;
                                }
                            }
                        }
                    }
                    break;
                case DwTokenType.Character:
                    //语法签名可长达 512 字节, 没有标志区分一个语法的签名是否结束, 
                    //只有通过判定是不是  ")" 并且下一个 token 不是普通字符来判定
                    //%Table.Arguments = (("Name", string))
                    //%Table.Args = ((Name string((45))))

                    if (tokenizer.Current.Text == ")" || (tokenizer.Current.Text == "," && !string.IsNullOrWhiteSpace(arg!.Value)))
                    {
                        // Uses one token of look-ahead. If it is a character, an argument still
                        // without a type takes its name as Value, and a ')' ends the list. Any
                        // other look-ahead token is consumed here and parsing goes on.
                        if (tokenizer.MoveNext())
                        {
                            if ((tokenizer.Current is DwCharacter) )
                            {
                                if(arg!.Value == null) arg!.Value = arg.Name;
                                if(tokenizer.Current.Text == ")")
                                    return;
                            }
                        }
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Adds the given token as the first entry, then reads up to ')'. Adjacent tokens are joined
    /// with spaces into one entry typed by the last of them, and ',' closes a pending entry. The
    /// word 'null', in any case, becomes a NullLiteral entry, and other characters are dropped.
    /// After data(, the tokens 1 , "a b" , null ) give entries 1, the string and null.
    /// </summary>
    private DwSyntaxTree ParseData(IEnumerator<DwToken> tokenizer, DwSyntaxTree item, DwToken token)
    {
        var isData = false;
        var itemid = 0;
        var line = new DwSyntaxTree(itemid, token);
        item.Items.Add(line);
        var data = new StringBuilder();
        var toketype = DwTokenType.Unknow;
        while (tokenizer.MoveNext())
        {
            if (tokenizer.Current is DwCharacter currentChar)
            {
                if (currentChar.Text == "," && isData)
                {
                    line = new DwSyntaxTree(itemid, data.ToString(), toketype);
                    item.Items.Add(line);
                    itemid++;
                    data = new StringBuilder();
                    isData = false;
                }
                else if (currentChar.Text == ")")
                {
                    break;
                }
            }
            else if (tokenizer.Current is DwIdentifier currentIdentifier
                && currentIdentifier.Text.Equals("null", StringComparison.OrdinalIgnoreCase))
            {
                line = new DwSyntaxTree(itemid, "null", DwTokenType.NullLiteral);
                item.Items.Add(line);
                itemid++;
                data = new StringBuilder();
                isData = false;
            }
            else //accept string index in double quotation mark "
            {
                if (data.Length > 0)
                {
                    data.Append(" " + tokenizer.Current.Text);
                }
                else
                {
                    data.Append(tokenizer.Current.Text);
                }
                toketype = tokenizer.Current.Type;
                isData = true;
            }
        }
        // A value still pending at ')' or at the end of input is added here, so the last entry
        // needs no trailing ','.
        if (isData)
        {
            line = new DwSyntaxTree(itemid, data.ToString(), toketype);
            item.Items.Add(line);
        }
        return item;
    }

    /// <summary>
    /// Begins after 'Start of'. The first token containing '.bin' names the node, and the tokens up
    /// to the next '.bin' token are concatenated without separators as its Value. Later tokens are
    /// joined with single spaces and compared as a whole to the end-marker sentence, so that
    /// sentence must directly follow the second '.bin' token; otherwise everything to the end of
    /// input is consumed.
    /// </summary>
    private DwSyntaxTree ParseBinaryData(IEnumerator<DwToken> tokenizer, int id)
    {
        do
        {
        }
        while (tokenizer.MoveNext() && !(tokenizer.Current.Text.Contains(".bin")));
        var name = tokenizer.Current.Text;
        var value = new System.Text.StringBuilder();
        while (tokenizer.MoveNext() && !(tokenizer.Current.Text.Contains(".bin")))
        {
            value.Append(tokenizer.Current.Text);
        }
        var eof = "";
        while (tokenizer.MoveNext() && eof != "End of PowerBuilder Binary Data Section : No Source Expected After This Point")
        {
            eof += (eof == "" ? "" : " ") + tokenizer.Current.Text;
        }
        return new DwSyntaxTree(id, name, DwTokenType.Keyword)
        {
            Value = value.ToString()
        };
    }
}
