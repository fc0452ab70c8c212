/*
 * Builds SQL text and a parameter-name map from a SqlStatement. Create gets a flat token list from
 * SpliceStatement and walks it once into a StringBuilder. Along the way it breaks lines around
 * certain keywords and after commas, and renders values as literals through the type mapper. It
 * delimits identifiers through the helper, keeps one space per whitespace run, and renders nested
 * statement tokens with the generator the factory returns for their type. SpliceClause flattens a
 * clause, wrapping nested statements in parentheses, and the base SpliceStatement hands splicing
 * to the factory's generator for the statement type.
 */
using System;
using System.Collections.Generic;
using System.Text;
namespace RalmeLia.Data
{
    internal abstract class SqlStatementGenerator : ISqlStatementGenerator
    {
        public SqlStatementGenerator(ISqlStatementFactory factory, ISqlGenerationHelper helper, ITypeMapper typeMapper)
        {
            _factory = factory;
            _helper = helper;
            _mapper = typeMapper;
        }
        /// <summary>
        /// Used both to render nested statement tokens in Create and to find the generator that
        /// splices a statement.
        /// </summary>
        protected ISqlStatementFactory _factory;
        protected ISqlGenerationHelper _helper;
        protected ITypeMapper _mapper;
        protected virtual string GenerateParameterName(string name)
        {
            return _helper.GenerateParameterName(name);
        }
        /// <summary>
        /// Create SQL Sentence
        /// </summary>
        /// <param name="statement">SQL Statement</param>
        /// <returns>Description of SQl</returns>
        public virtual SqlSyntaxDescription Create(SqlStatement statement)
        {
            // Only select statements can turn off delimiting; when this is true, no identifier is
            // delimited.
            bool ignoreIdentifier = false;
            if(statement is SqlSelectStatement)
            {
                ignoreIdentifier = ((SqlSelectStatement)statement).IgnoreDelimitIdentifier;
            }
            var tokens = SpliceStatement(statement);
            var sb = new StringBuilder();
            // Case-insensitive, so names differing only in case share one entry holding the
            // generated name from their first occurrence.
            var parameterNames = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            // Keywords here get a CRLF before their text; keywords in breakLineAfter get
            // AppendLine, a line break after. The before list is checked first.
            var breakLineBefore = new SqlKeywords[]
            {
                SqlKeywords.FROM, SqlKeywords.WHERE, SqlKeywords.GROUP, SqlKeywords.ORDER,
                SqlKeywords.HAVING, SqlKeywords.UNION, SqlKeywords.AND, SqlKeywords.OR,
                SqlKeywords.ON, SqlKeywords.INNER, SqlKeywords.LEFT, SqlKeywords.RIGHT, SqlKeywords.FULL
            };
            var breakLineAfter = new SqlKeywords[]
            {
                SqlKeywords.SELECT, SqlKeywords.ALL, SqlKeywords.BY
            };

            // prev is every previous token, whitespace included; keyword is the last keyword seen
            // and stays set across later tokens until the next keyword.
            SqlToken prev = null;
            SqlKeywords keyword = null;
            for (int i = 0; i < tokens.Count; i++)
            {
                var tk = tokens[i];
                switch (tk.Type)
                {
                    // コマンド
                    case SqlTokenType.Keyword:
                        {

                            var key = (SqlKeywordToken)tk;
                            keyword = key.Keyword;
                            if (Array.Exists(breakLineBefore, (obj) => obj.Equals(key.Keyword)))
                            {
                                sb.Append("\r\n");
                                sb.Append(key.Text);
                            }
                            else if (Array.Exists(breakLineAfter, (obj) => obj.Equals(key.Keyword)))
                            {
                                sb.AppendLine(key.Text);
                            }
                            else
                            {
                                sb.Append(key.Text);
                            }
                            break;
                        }
                    // パラメータ
                    case SqlTokenType.Parameter:
                        {
                            // The generated name is appended at every occurrence, even when the
                            // map already holds this name.
                            var param = GenerateParameterName(tk.Text);
                            var name = tk.Text;
                            if (!parameterNames.ContainsKey(name))
                            {
                                parameterNames.Add(name, param);
                            }
                            sb.Append(param);
                            break;
                        }
                    // 値属性
                    case SqlTokenType.Value:
                        {
                            var value = (SqlValueToken)tk;
                            // A value without a CLR type is written as NULL whatever its Value
                            // holds.
                            if (value.ClrType != null)
                            {
                                var mapper = _mapper.FindMapping(value.ClrType);
                                sb.Append(mapper.GenerateSqlLiteral(value.Value));
                            }
                            else
                            {
                                sb.Append("NULL");
                            }
                            break;
                        }
                    // Identifier
                    case SqlTokenType.Identifier:
                        {
                            string text = tk.Text.Trim();
                            // A single non-letter character, such as "*", is written as is, and so
                            // is text already wrapped in double quotes.
                            if (text.Length == 1 && !Char.IsLetter(text[0]))
                            {
                                sb.Append(text);
                            }
                            else if (text.StartsWith("\"") && text.EndsWith("\""))
                            {
                                sb.Append(text);
                            }
                            else
                            {
                                // False only when the last keyword was COLLATE, so the name
                                // following it is written undelimited.
                                if (CheckKeyWork(keyword))
                                {
                                    // A copy so that the lookahead cannot move the loop index.
                                    int current = i;
                                    var next = GetNextNotSpace(tokens, ref current);
                                    if (next != null)
                                    {
                                        // 関数ではない かつ　テーブルと項目の間でない
                                        var nextIsNotCharacter = !(next.IsCharacter(SqlCharacters.OpenParentheses));
                                        // Delimiting also needs a previous token and a false
                                        // result from the helper for the previous and next texts.
                                        // With a null prev, as for a first token, the identifier
                                        // stays undelimited.
                                        var nextNotSame = prev != null && !_helper.IsDelimitIdentifier(prev.Text, next.Text);
                                        if (nextIsNotCharacter && nextNotSame && !ignoreIdentifier)
                                        {
                                            text = _helper.DelimitIdentifier(text);
                                        }
                                    }
                                    else
                                    {
                                        // At the end of the token list the identifier is delimited
                                        // without checking prev.
                                        if (!ignoreIdentifier)
                                        {
                                            text = _helper.DelimitIdentifier(text);
                                        }
                                    }
                                }
                                sb.Append(text);
                            }
                            break;
                        }
                    case SqlTokenType.Character:
                        {
                            var sqlChar = (SqlCharacterToken)tk;
                            if (sqlChar.Character == SqlCharacters.Comma)
                            {
                                // Each comma ends its line.
                                sb.AppendLine(sqlChar.Text);
                            }
                            else
                            {
                                sb.Append(tk.Text);
                            }
                            break;
                        }
                    case SqlTokenType.Whitespace:
                        {
                            // Only the first whitespace token of a run is kept, and whitespace at
                            // the very start is dropped. For example, tokens SELECT, " ", "  "
                            // emit "SELECT" plus its line break, then " ".
                            if (prev != null && prev.Type != SqlTokenType.Whitespace)
                            {
                                sb.Append(tk.Text);
                            }
                            break;
                        }
                    case SqlTokenType.Statement:
                        {
                            // Only the nested statement's SqlText is used; its Parameters do not
                            // enter this result's parameterNames.
                            var stmt = (SqlStatement)tk;
                            var sub = _factory.GetSqlGenerator(stmt.StatementType).Create(stmt);
                            sb.Append(sub.SqlText);
                            break;
                        }
                    default:
                        {
                            sb.Append(tk.Text);
                            break;
                        }
                }
                prev = tk;
              
            }

            return new SqlSyntaxDescription(sb.ToString(), parameterNames);
        }
        /// <summary>
        /// Returns false only for COLLATE and true for every other keyword.
        /// </summary>
        private bool CheckKeyWork(SqlKeywords keywords)
        {
            if(keywords == SqlKeywords.COLLATE)
            {
                keywords = null;
                return false;
            }
            return true;
        }
        /// <summary>
        /// Returns the first non-whitespace token after index, or null when only whitespace or
        /// nothing follows. For tokens [a, " ", " ", "("] from 0, the result is "(".
        /// </summary>
        private SqlToken GetNextNotSpace(IReadOnlyList<SqlToken> tokens, ref int index)
        {
            var next = index + 1;
            if (next < tokens.Count)
            {
                if(tokens[next].Type == SqlTokenType.Whitespace)
                {
                    return GetNextNotSpace(tokens, ref next);
                }
                else
                {
                    index = next;
                    return tokens[next];
                }
            }
            return null;
        }
        /// <summary>
        /// Splice SQL Clause
        /// </summary>
        /// <param name="clause">SQL Clause</param>
        /// <returns></returns>
        protected virtual IEnumerable<SqlToken> SpliceClause(SqlClause clause)
        {
            var list = new List<SqlToken>();
            // Tracks the last non-null, non-whitespace token; nested statements do not update it.
            SqlToken prev = null;
            foreach(var tk in clause)
            {
                if(tk is SqlStatement)
                {
                    var s = (SqlStatement)tk;
                    // ( の後に続いている場合
                    if(prev != null && prev is SqlCharacterToken && 
                        ((SqlCharacterToken)prev).Character == SqlCharacters.OpenParentheses)
                    {
                        list.AddRange(SpliceStatement(s));
                    }
                    else
                    {
                        list.Add(new SqlCharacterToken(SqlCharacters.OpenParentheses));
                        list.AddRange(SpliceStatement(s));
                        list.Add(new SqlCharacterToken(SqlCharacters.CloseParentheses));
                    }
                }
                else
                { 
                    // Null entries in the clause are dropped.
                    if(tk != null)
                    {
                        if(tk.Type != SqlTokenType.Whitespace)
                        {
                            prev = tk;
                        }
                        list.Add(tk);
                    }
                }
            }
            return list;
        }
        /// <summary>
        /// Splice SQL Tokens
        /// </summary>
        /// <param name="statement">SQL Statement</param>
        /// <returns>SQL Tokens</returns>
        protected virtual IReadOnlyList<SqlToken> SpliceStatement(SqlStatement statement)
        {
            // The cast throws InvalidCastException if the factory returns a generator that does
            // not derive from this class.
            return ((SqlStatementGenerator)_factory.GetSqlGenerator(statement.StatementType)).SpliceStatement(statement);
        }
    }
}
