/*
 * Turns builder statements into SQL token sequences. ParseClause fills a clause from a list of
 * elements, and ParseElement sends each element to a method for its kind. Fixed parts such as
 * identifiers, keywords and punctuation become tokens directly. Free-text parts such as order,
 * group, condition and clause strings are first built as text and then passed to ParseRawString.
 * That method swaps parameter references for generated names and hands the text to the derived
 * ParseTokens. Nested statements go to the parser the factory returns for their statement type and
 * are inserted as one token. Several methods read each parameter's ParameterName, which
 * ParseBuildParameters fills in, so that call has to come first.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace RalmeLia.Data
{
    /// <summary>
    /// Derived classes supply Parse for a whole statement and ParseTokens for finished SQL text;
    /// the virtual methods can be overridden to change how one kind of element is rendered.
    /// </summary>
    internal abstract class SqlBuilderParser : ISqlBuilderParser
    {        
        /// <summary>
        /// Produces ParameterName values from builder names in ParseBuildParameters.
        /// </summary>
        protected ISqlGenerationHelper _helper;
        /// <summary>
        /// Gives the literal mapping for a value's runtime type whenever a condition compares
        /// against inline values.
        /// </summary>
        protected ITypeMapper _mapper;
        /// <summary>
        /// Gives the parser for each nested statement's type; see ParseStatement.
        /// </summary>
        protected ISqlStatementFactory _factory;

        /// <summary>
        /// The Parse of a factory-returned parser is what ParseStatement calls for every
        /// sub-statement.
        /// </summary>
        public abstract SqlStatement Parse(SqlBuildStatement statement);
        /// <summary>
        /// Receives the text after parameter references have been substituted.
        /// </summary>
        protected abstract IEnumerable<SqlToken> ParseTokens(string rawString);
        

        public SqlBuilderParser(ISqlStatementFactory factory, ISqlGenerationHelper helper, ITypeMapper typeMapper)
        {
            _factory = factory;
            _helper = helper;
            _mapper = typeMapper;
        }

        /// <summary>
        /// The nested statement may be handled by a different parser than this one; its result is
        /// added to callers' token lists as a single token.
        /// </summary>
        protected virtual SqlStatement ParseStatement(SqlBuildStatement statement)
        {
            var buildParser = _factory.GetBuilderParser(statement.StatementType);
            return buildParser.Parse(statement);
        }

        protected virtual IEnumerable<SqlToken> ParseRawString(SqlBuildStatement statement, string rawString)
        {
            // The tokenizer is disposed before ParseTokens runs, and only its rewritten text is
            // kept. When no reference was replaced, the original string is tokenized unchanged. A
            // prefixed reference with no matching parameter throws from ReplaceParameter.
            using (var tokenizer = new SqlBuilderTokenizer(rawString))
            {
                if (tokenizer.ReplaceParameter(statement.Parameters))
                {
                    rawString = tokenizer.GetSqlString();
                }
            }
            return ParseTokens(rawString);
        }

        /// <summary>
        /// Gives every parameter a generated ParameterName from its builder Name and reports
        /// whether there were any. An empty array changes nothing and returns false.
        /// </summary>
        protected bool ParseBuildParameters(SqlBuildStatement statement)
        {
            if (statement.Parameters.Length > 0)
            {
                foreach (SqlBuilderParameter p in statement.Parameters)
                {
                    p.ParameterName = _helper.GenerateParameterName(p.Name);
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Adds each element's tokens to the clause, with the separator token between neighbours
        /// but not after the last one, so three elements give A, sep, B, sep, C. A null or empty
        /// build clause leaves the clause untouched and returns false, which tells callers whether
        /// anything was written.
        /// </summary>
        protected bool ParseClause(SqlBuildStatement statement, SqlClause sqlClause, SqlBuildClause buildClause, SqlToken separator)
        {
            if (buildClause != null && buildClause.Count > 0)
            {
                for (var i = 0; i < buildClause.Count; i++)
                {
                    var element = ParseElement(statement, buildClause[i]);
                    sqlClause.AddRange(element);

                    if (i < buildClause.Count - 1)
                    {
                        sqlClause.Add(separator);
                    }
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Casts to the element class that matches ElementType; Where and Having both reduce to
        /// their condition. An element whose ElementType does not match its actual class fails at
        /// the cast, and an unknown type throws InvalidCastException.
        /// </summary>
        protected IEnumerable<SqlToken> ParseElement(SqlBuildStatement statement, SqlElement element)
        {
            switch (element.ElementType)
            {
                case SqlElementType.OrderBy:
                    return ParseOrderElement(statement, (OrderElement)element);
                case SqlElementType.Having:
                    var having = (HavingElement)element;
                    return ParseConditionElement(statement, having.Condition);
                case SqlElementType.GroupBy:
                    return ParseGroupElement(statement, (GroupElement)element);
                case SqlElementType.Where:
                    var where = (WhereElement)element;
                    return ParseConditionElement(statement, where.Condition);
                case SqlElementType.Join:
                    return ParseJoinElement(statement, (JoinElement)element);
                case SqlElementType.Table:
                    return ParseTableElement(statement, (TableElement)element);
                case SqlElementType.RawString:
                    var raw = (RawElement)element;
                    return ParseRawString(statement, raw.Raw);
                case SqlElementType.Column:
                    return ParseColumnElement(statement, (ColumnElement)element);
                case SqlElementType.SetColumn:
                    return ParseSetColumnElement(statement, (SetColumnElement)element);
                case SqlElementType.Statement:
                    return ParseStatementElement(statement, (StatementElement)element);
                default:
                    throw new InvalidCastException("Invalid SqlBuilder element.");
            }
        }

        protected virtual IEnumerable<SqlToken> ParseOrderElement(SqlBuildStatement statement, OrderElement order)
        {
            // One direction applies to every expression in the element: expressions a and b with
            // IsAsc false become "a DESC,b DESC".
            var rawString = string.Join(",",
                order.Expressions.Select(m => order.IsAsc ? m + " ASC" : m + " DESC"));

            return ParseRawString(statement, rawString);
        }

        protected virtual IEnumerable<SqlToken> ParseGroupElement(SqlBuildStatement statement, GroupElement group)
        {
            // Expressions are joined with bare commas, so x and y become "x,y" before tokenizing.
            var rawString = string.Join(",",
                group.Expressions);

            return ParseRawString(statement, rawString);
        }

        protected virtual IEnumerable<SqlToken> ParseJoinElement(SqlBuildStatement statement, JoinElement join)
        {
            // The leading whitespace separates the join from the table or join written before it
            // in the clause.
            var tokens = new List<SqlToken>
            {
                SqlWhitespaceToken.Whitespace
            };

            switch (join.JoinType)
            {
                case SqlJoinType.Join:
                    tokens.Add(new SqlKeywordToken(SqlKeywords.JOIN));
                    break;
                case SqlJoinType.Inner:
                    tokens.Add(new SqlKeywordToken(SqlKeywords.INNER));
                    tokens.Add(SqlWhitespaceToken.Whitespace);
                    tokens.Add(new SqlKeywordToken(SqlKeywords.JOIN));
                    break;
                case SqlJoinType.Left:
                    tokens.Add(new SqlKeywordToken(SqlKeywords.LEFT));
                    tokens.Add(SqlWhitespaceToken.Whitespace);
                    tokens.Add(new SqlKeywordToken(SqlKeywords.JOIN));
                    break;
                case SqlJoinType.Right:
                    tokens.Add(new SqlKeywordToken(SqlKeywords.RIGHT));
                    tokens.Add(SqlWhitespaceToken.Whitespace);
                    tokens.Add(new SqlKeywordToken(SqlKeywords.JOIN));
                    break;
                case SqlJoinType.Full:
                    tokens.Add(new SqlKeywordToken(SqlKeywords.FULL));
                    tokens.Add(SqlWhitespaceToken.Whitespace);
                    tokens.Add(new SqlKeywordToken(SqlKeywords.JOIN));
                    break;
            }

            tokens.Add(SqlWhitespaceToken.Whitespace);

            // A JoinElement is passed as its TableElement base, so schema, alias, cross flag and
            // sub-statement handling are shared with plain tables.
            tokens.AddRange(ParseTableElement(statement, join));

            // Without an On condition the join ends after the table and its alias.
            if (join.On != null)
            {
                tokens.Add(SqlWhitespaceToken.Whitespace);
                tokens.Add(new SqlKeywordToken(SqlKeywords.ON));
                tokens.Add(SqlWhitespaceToken.Whitespace);

                tokens.AddRange(ParseConditionElement(statement, join.On));
            }
            return tokens;
        }

        protected virtual IEnumerable<SqlToken> ParseTableElement(SqlBuildStatement statement, TableElement table)
        {
            var tokens = new List<SqlToken>();
            // A cross table starts with a comma so it follows the previous table as a
            // comma-separated entry.
            if (table.IsCross)
            {
                tokens.Add(new SqlCharacterToken(SqlCharacters.Comma));
            }

            switch (table.TableType)
            {
                // Clause text is tokenized as raw SQL, so parameter references inside it are
                // substituted.
                case SqlTableType.Clause:
                    tokens.AddRange(ParseRawString(statement, table.Table));
                    break;
                case SqlTableType.TableName:
                    // Schema and table stay separate tokens: schema s and table t give three
                    // tokens, s, period, t.
                    if (!string.IsNullOrWhiteSpace(table.Schema))
                    {
                        tokens.Add(new SqlIdentifierToken(table.Schema));
                        tokens.Add(new SqlCharacterToken(SqlCharacters.Period));
                    }

                    tokens.Add(new SqlIdentifierToken(table.Table));
                    break;
                case SqlTableType.Statement:
                    // A sub-query table is rendered by its own parser and wrapped in parentheses.
                    tokens.Add(new SqlCharacterToken(SqlCharacters.OpenParentheses));
                    tokens.Add(ParseStatement(table.Statement));
                    tokens.Add(new SqlCharacterToken(SqlCharacters.CloseParentheses));
                    break;
            }

            if (!string.IsNullOrWhiteSpace(table.Alias))
            {
                // Overriding ParseTableAlias changes how aliases are written for both plain tables
                // and joins.
                ParseTableAlias(tokens, table.Alias);
            }

            return tokens;
        }

        protected virtual void ParseTableAlias(List<SqlToken> tokens ,string tableAlias)
        {
            tokens.Add(SqlWhitespaceToken.Whitespace);
            tokens.Add(new SqlKeywordToken(SqlKeywords.AS));
            tokens.Add(SqlWhitespaceToken.Whitespace);
            tokens.Add(new SqlIdentifierToken(tableAlias));
        }

        protected virtual IEnumerable<SqlToken> ParseColumnElement(SqlBuildStatement statement, ColumnElement column)
        {
            // A column that carries a value is rendered only as that value; schema, table, name
            // and alias are ignored.
            if (column.Value != null)
            {
                return ParseColumnValueElement(statement, column);
            }
            else
            {
                var tokens = new List<SqlToken>();

                if (!string.IsNullOrWhiteSpace(column.Schema))
                {
                    tokens.Add(new SqlIdentifierToken(column.Schema));
                    tokens.Add(new SqlCharacterToken(SqlCharacters.Period));
                }

                if (!string.IsNullOrWhiteSpace(column.Table))
                {
                    tokens.Add(new SqlIdentifierToken(column.Table));
                    tokens.Add(new SqlCharacterToken(SqlCharacters.Period));
                }

                // A star, or anything that looks like an expression, is emitted trimmed as one
                // other token instead of an identifier. For example "COUNT(id)" contains a
                // parenthesis and "first name" contains a space, so both pass through as written.
                if (column.ColumnName.Trim().Equals("*") || !IsValidColumnName(column.ColumnName))
                {
                    tokens.Add(new SqlOtherToken(column.ColumnName.Trim()));
                }
                else
                {
                    tokens.Add(new SqlIdentifierToken(column.ColumnName));
                }

                if (!string.IsNullOrWhiteSpace(column.Alias))
                {
                    tokens.Add(SqlWhitespaceToken.Whitespace);
                    tokens.Add(new SqlKeywordToken(SqlKeywords.AS));
                    tokens.Add(SqlWhitespaceToken.Whitespace);
                    tokens.Add(new SqlIdentifierToken(column.Alias));
                }

                return tokens;
            }
        }

        /// <summary>
        /// A name counts as a plain identifier only if, after trimming, it contains no comma,
        /// parenthesis, star, semicolon or space. Leading and trailing spaces alone do not
        /// disqualify it.
        /// </summary>
        private bool IsValidColumnName(string columnName)
        { 
            columnName = columnName.Trim();
            
            return !(columnName.Contains(',')
                || columnName.Contains('(')
                || columnName.Contains(')')
                || columnName.Contains('*')
                || columnName.Contains(';')
                || columnName.Contains(' '));
        }

        protected virtual IEnumerable<SqlToken> ParseColumnValueElement(SqlBuildStatement statement, ColumnElement column)
        {
            var tokens = new List<SqlToken>();
            // A value type outside the four cases produces an empty list.
            switch (column.ValueType)
            {
                case SqlRightType.Clause:
                    tokens.Add(new SqlCharacterToken(SqlCharacters.OpenParentheses));
                    // Clause values must be strings; the text is tokenized with parameter
                    // substitution and is always wrapped in parentheses.
                    tokens.AddRange(ParseRawString(statement, (string)column.Value));
                    tokens.Add(new SqlCharacterToken(SqlCharacters.CloseParentheses));
                    break;
                case SqlRightType.Parameter:
                    var p = (ISqlBuilderParameter)column.Value;
                    // The token carries the parameter's builder Name, not its generated
                    // ParameterName.
                    tokens.Add(new SqlParameterToken(p.Name));
                    break;
                case SqlRightType.Value:
                    // The value object itself goes into the token; unlike conditions, no type
                    // mapping happens here.
                    tokens.Add(new SqlValueToken(column.Value));
                    break;
                case SqlRightType.Statement:
                    var stmt = (SqlBuildStatement)column.Value;
                    tokens.Add(new SqlCharacterToken(SqlCharacters.OpenParentheses));
                    tokens.Add(ParseStatement(stmt));
                    tokens.Add(new SqlCharacterToken(SqlCharacters.CloseParentheses));
                    break;
            }
            return tokens;
        }

        /// <summary>
        /// Produces schema, table, column, the equals operator and then the value as tokens, with
        /// no whitespace around the operator. The right side reuses ParseColumnValueElement, so the
        /// same four value kinds apply.
        /// </summary>
        protected virtual IEnumerable<SqlToken> ParseSetColumnElement(SqlBuildStatement statement, SetColumnElement column)
        {
            var tokens = new List<SqlToken>();

            if (!string.IsNullOrWhiteSpace(column.Schema))
            {
                tokens.Add(new SqlIdentifierToken(column.Schema));
                tokens.Add(new SqlCharacterToken(SqlCharacters.Period));
            }

            if (!string.IsNullOrWhiteSpace(column.Table))
            {
                tokens.Add(new SqlIdentifierToken(column.Table));
                tokens.Add(new SqlCharacterToken(SqlCharacters.Period));
            }

            tokens.Add(new SqlIdentifierToken(column.ColumnName));
            tokens.Add(new SqlOperatorToken(SqlOperator.Equals));
            tokens.AddRange(ParseColumnValueElement(statement, column));

            return tokens;
        }

        protected virtual IEnumerable<SqlToken> ParseStatementElement(SqlBuildStatement statement, StatementElement stmt)
        {
            // Unlike table and column-value sub-statements, a statement element is not wrapped in
            // parentheses here.
            var tokens = new List<SqlToken>
            {
                ParseStatement(stmt.Statement)
            };

            if (!string.IsNullOrWhiteSpace(stmt.Alias))
            {
                tokens.Add(SqlWhitespaceToken.Whitespace);
                tokens.Add(new SqlKeywordToken(SqlKeywords.AS));
                tokens.Add(SqlWhitespaceToken.Whitespace);
                tokens.Add(new SqlIdentifierToken(stmt.Alias));
            }

            return tokens;
        }

        protected virtual IEnumerable<SqlToken> ParseConditionElement(SqlBuildStatement statement, ConditionElement condition)
        {
            var tokens = new List<SqlToken>();

            // IsUnaided wraps the whole condition, chained conditions included, in parentheses.
            if (condition.IsUnaided)
            {
                tokens.Add(new SqlCharacterToken(SqlCharacters.OpenParentheses));
            }

            // When conditions are chained, an inner pair also wraps this condition's own
            // expression, so an unaided condition x chained with OR y renders as ((x) OR y).
            if (condition.IsUnaided && condition.AndOr.Count > 0)
            {
                tokens.Add(new SqlCharacterToken(SqlCharacters.OpenParentheses));
            }

            switch (condition.Operator)
            {
                case SqlOperator.Between:
                case SqlOperator.NotBetween:
                    tokens.AddRange(ParseBetweenOperator(statement, condition));
                    break;
                case SqlOperator.In:
                case SqlOperator.NotIn:
                    tokens.AddRange(ParseInOperator(statement, condition));
                    break;
                case SqlOperator.EqualsAll:
                case SqlOperator.NotEqualsAll:
                case SqlOperator.GreaterThanAll:
                case SqlOperator.GreaterThanOrEqualsAll:
                case SqlOperator.LessThanAll:
                case SqlOperator.LessThanOrEqualsAll:                
                case SqlOperator.EqualsAny:
                case SqlOperator.NotEqualsAny:
                case SqlOperator.GreaterThanAny:
                case SqlOperator.GreaterThanOrEqualsAny: 
                case SqlOperator.LessThanAny:
                case SqlOperator.LessThanOrEqualsAny:
                    tokens.AddRange(ParseAllAnyOperator(statement, condition));
                    break;
                default:
                    // An empty left side with a clause on the right is a standalone fragment. Only
                    // Exists and NotExists put their operator token in front of it; other
                    // operators emit just the right text.
                    if (string.IsNullOrWhiteSpace(condition.Left) && condition.RightType == SqlRightType.Clause)
                    {
                        if (condition.Operator == SqlOperator.Exists || condition.Operator == SqlOperator.NotExists)
                        {
                            tokens.Add(new SqlOperatorToken(condition.Operator.ToSqlString()));
                        }
                        tokens.AddRange(ParseRawString(statement, (string)condition.Right));
                    }
                    else
                    {
                        tokens.AddRange(ParseGeneralOperator(statement, condition));
                    }
                    break;
            }

            if (condition.IsUnaided && condition.AndOr.Count > 0)
            {
                tokens.Add(new SqlCharacterToken(SqlCharacters.CloseParentheses));
            }

            // Chained conditions are rendered recursively in the order AndOr gives them, each
            // after its AND or OR keyword; a child's own IsUnaided flag and chains nest the same
            // way.
            foreach (var entry in condition.AndOr)
            {
                tokens.Add(SqlWhitespaceToken.Whitespace);
                if (entry.Value == SqlStitchingType.And)
                {
                    tokens.Add(new SqlKeywordToken(SqlKeywords.AND));
                }
                else if (entry.Value == SqlStitchingType.Or)
                {
                    tokens.Add(new SqlKeywordToken(SqlKeywords.OR));
                }
                tokens.Add(SqlWhitespaceToken.Whitespace);

                tokens.AddRange(ParseConditionElement(statement, (ConditionElement)entry.Key));
            }

            if (condition.IsUnaided)
            {
                tokens.Add(new SqlCharacterToken(SqlCharacters.CloseParentheses));
            }

            return tokens;
        }

        /// <summary>
        /// For Parameter and Value, the operator string is used as a format template. Each item of
        /// the sequence is passed as a separate format argument.
        /// </summary>
        protected IEnumerable<SqlToken> ParseBetweenOperator(SqlBuildStatement statement, ConditionElement condition)
        {
            string rawString = condition.Left;
            var opString = condition.Operator.ToSqlString();
            switch (condition.RightType)
            {
                case SqlRightType.Clause:
                    if (condition.Operator == SqlOperator.Between)
                    {
                        // The clause form writes the keywords literally instead of using the
                        // operator string, so left age and right "1 AND 5" give "age BETWEEN 1 AND
                        // 5".
                        rawString += " BETWEEN " + (string)condition.Right;
                    }
                    else if (condition.Operator == SqlOperator.NotBetween)
                    {
                        rawString += " NOT BETWEEN " + (string)condition.Right;
                    }
                    break;
                case SqlRightType.Parameter:
                    // The right side must be a sequence of parameters; their generated names fill
                    // the template slots in order, so ParameterName must already be set.
                    var parameters = condition.Right as IEnumerable<ISqlBuilderParameter>;
                    if (parameters != null)
                    {
                        rawString += string.Format(
                            opString,
                            parameters.Select(m => (object)m.ParameterName).ToArray());
                    }
                    else
                    {
                        throw new InvalidCastException("'Between' parameters does not match.");
                    }
                    break;
                case SqlRightType.Value:
                    // Each literal comes from the mapping for that value's own runtime type. A
                    // value-type array such as int[] is not an IEnumerable<object> and goes to the
                    // throwing branch.
                    var values = condition.Right as IEnumerable<object>;
                    if (values != null)
                    {
                        rawString += string.Format(
                            opString,
                            values.Select(m =>
                            {
                                var t = m.GetType();
                                var map = _mapper.FindMapping(t);
                                return map.GenerateSqlLiteral(m);
                            }).Cast<object>().ToArray());
                    }
                    else
                    {
                        throw new InvalidCastException("'Between' parameters does not match.");
                    }
                    break;
                case SqlRightType.Statement:                
                default:
                    throw new InvalidCastException("Invalid 'Between' syntax.");
            }

            // Tokenizing the assembled text also substitutes parameter references written inside
            // clause text.
            return ParseRawString(statement, rawString);
        }

        protected IEnumerable<SqlToken> ParseGeneralOperator(SqlBuildStatement statement, ConditionElement condition)
        {
            string rawString = condition.Left;
            var opString = condition.Operator.ToSqlString();
            switch (condition.RightType)
            {
                case SqlRightType.Clause:
                    var rightValue = (string)condition.Right;
                    // A right side with spaces, such as sub-query text, is wrapped in parentheses,
                    // except after IS and IS NOT and for the outer-join forms "* b" and "b (+)".
                    if (rightValue.Trim().IndexOf(' ') > 0 
                        && !rightValue.StartsWith("* ") && !rightValue.EndsWith("(+)")
                        && !string.Equals(SqlOperator.Is.ToSqlString(), opString, StringComparison.OrdinalIgnoreCase)
                        && !string.Equals(SqlOperator.IsNot.ToSqlString(), opString, StringComparison.OrdinalIgnoreCase))
                    {
                        // Trim().IndexOf(' ') > 0 means an interior space, so surrounding spaces
                        // alone do not cause wrapping. Left id and right "SELECT x FROM t" give
                        // "id OP (SELECT x FROM t)", where OP is the operator string.
                        rawString += $" {opString} ({rightValue})";
                    }
                    else if (rawString.EndsWith(" *") || rightValue.StartsWith("* "))
                    {
                        // The trimmed operator is attached with no spaces, so left "a.x *" and
                        // right "b.y" give "a.x *OPb.y", where OP is the trimmed operator string;
                        // the star and the operator are written next to each other.
                        rawString += opString.Trim() + rightValue;
                    }
                    else
                    {
                        // Plain right sides, and any right side after IS or IS NOT, are joined
                        // with single spaces: left x and right y give "x OP y".
                        rawString += " " + opString + " " + rightValue;
                    }
                    break;
                case SqlRightType.Parameter:
                    var p = (ISqlBuilderParameter)condition.Right;
                    // The generated ParameterName is written directly, so ParseBuildParameters
                    // must already have run.
                    rawString += " " + opString + " " + p.ParameterName;
                    break;
                case SqlRightType.Value:
                    // Only operators that accept null turn a null value into NULL. Every other
                    // case needs a non-null value, because its runtime type chooses the literal
                    // mapping.
                    if (condition.Operator.CanOperatorNullValue() && condition.Right == null)
                    {
                        rawString += " " + opString + " NULL";
                    }
                    else
                    {
                        var t = condition.Right.GetType();
                        var map = _mapper.FindMapping(t);
                        rawString += " " + opString + " " + map.GenerateSqlLiteral(condition.Right);
                    }
                    break;
                case SqlRightType.Statement:
                    // Right may be a build statement or a builder. Anything else yields an empty
                    // token list, and no tokens at all are produced for this condition, left side
                    // included.
                    var right = GetStatement(condition);
                    var tokens = new List<SqlToken>();
                    if (right != null)
                    {
                        // The left side and the operator are tokenized together with a leading
                        // space; the sub-query then follows in parentheses as one statement token.
                        tokens.AddRange(ParseRawString(statement, " " + rawString + " " + opString));
                        tokens.Add(SqlWhitespaceToken.Whitespace);
                        tokens.Add(new SqlCharacterToken(SqlCharacters.OpenParentheses));
                        tokens.Add(ParseStatement(right));
                        tokens.Add(new SqlCharacterToken(SqlCharacters.CloseParentheses));
                    }
                    return tokens;
                default:
                    break;
            }

            return ParseRawString(statement, rawString);
        }

        /// <summary>
        /// The operator string is a format template that receives the whole list as one argument,
        /// unlike Between, where each item is a separate argument.
        /// </summary>
        protected IEnumerable<SqlToken> ParseInOperator(SqlBuildStatement statement, ConditionElement condition)
        {
            string rawString = condition.Left;
            var opString = condition.Operator.ToSqlString();
            switch (condition.RightType)
            {
                case SqlRightType.Clause:
                    // A right clause already in parentheses loses its first and last characters
                    // after trimming, so "(1,2)" passes "1,2" to the template; other text is
                    // passed unchanged.
                    if (condition.Right.ToString().Trim().StartsWith("("))
                    {
                        var rawRightString = ((string)condition.Right).Trim();
                        rawRightString = rawRightString.Substring(1);
                        rawRightString = rawRightString.Substring(0, rawRightString.Length - 1);
                        rawString += string.Format(
                            opString,
                            rawRightString);
                    }
                    else
                    {
                        rawString += string.Format(
                            opString,
                            (string)condition.Right); 
                    }
                    break;
                case SqlRightType.Parameter:
                    {
                        var p = (ISqlBuilderParameter)condition.Right;
                        rawString += string.Format(
                            opString,
                            p.ParameterName);
                    }
                    break;
                case SqlRightType.Value:
                    {
                        // Sequences of reference-type items match IEnumerable<object>, and each
                        // item is mapped by its own type.
                        var values = condition.Right as IEnumerable<object>;
                        if (values != null)
                        {
                            var valueStrings = values.Select(m =>
                            {
                                var t = m.GetType();
                                var map = _mapper.FindMapping(t);
                                return map.GenerateSqlLiteral(m);
                            });
                            rawString += string.Format(
                                opString,
                                string.Join(",", valueStrings));
                        }
                        else if (condition.Right.GetType().BaseType == typeof(Array))
                        {
                            var itemType = condition.Right.GetType().GetElementType();
                            var map = _mapper.FindMapping(itemType);
                            var items = (Array)condition.Right;
                            var valueStrings = new string[items.Length];
                            var index = 0;
                            foreach (var item in items)
                            {
                                valueStrings[index++] = map.GenerateSqlLiteral(item);
                            }

                            rawString += string.Format(
                                opString,
                                string.Join(",", valueStrings));
                        }
                        else
                        {
                            // Any other object is formatted as one literal; this includes a
                            // string, which is not an IEnumerable<object>.
                            var t = condition.Right.GetType();
                            var map = _mapper.FindMapping(t);
                            rawString += string.Format(
                                opString,
                                map.GenerateSqlLiteral(condition.Right));
                        }
                    }
                    break;
                case SqlRightType.Statement:
                    var stmt = GetStatement(condition); 
                    var tokens = new List<SqlToken>();

                    // Here the left side is tokenized without the leading space used by the
                    // general and all/any statement forms, and the IN or NOT IN keywords are
                    // written directly instead of the operator string.
                    tokens.AddRange(ParseRawString(statement, rawString));
                    tokens.Add(SqlWhitespaceToken.Whitespace);
                    if (condition.Operator == SqlOperator.In)
                    {
                        tokens.Add(new SqlKeywordToken(SqlKeywords.IN));
                    }
                    else if (condition.Operator == SqlOperator.NotIn)
                    {
                        tokens.Add(new SqlKeywordToken(SqlKeywords.NOT));
                        tokens.Add(SqlWhitespaceToken.Whitespace);
                        tokens.Add(new SqlKeywordToken(SqlKeywords.IN));
                    }
                    tokens.Add(new SqlCharacterToken(SqlCharacters.OpenParentheses));
                    tokens.Add(ParseStatement(stmt));
                    tokens.Add(new SqlCharacterToken(SqlCharacters.CloseParentheses));

                    return tokens;
            }

            return ParseRawString(statement, rawString);
        }

        /// <summary>
        /// Reached only for the ALL and ANY comparison operators, whose right side is a list or
        /// sub-query in parentheses.
        /// </summary>
        protected IEnumerable<SqlToken> ParseAllAnyOperator(SqlBuildStatement statement, ConditionElement condition)
        {
            string rawString = condition.Left;
            var opString = condition.Operator.ToSqlString();
            switch (condition.RightType)
            {
                case SqlRightType.Clause:
                case SqlRightType.Parameter:
                    // Clause and parameter right sides are both read through ToString. Text that
                    // already starts with a parenthesis is used as it is; otherwise it is wrapped,
                    // so "SELECT x FROM t" becomes "(SELECT x FROM t)". The left side and operator
                    // string are joined without a space.
                    var rawRightString = condition.Right.ToString().Trim();
                    if (rawRightString.StartsWith("("))
                    {
                        rawString += opString + " " + rawRightString;
                    }
                    else
                    {
                        rawString += opString + " (" + rawRightString + ")";
                    }
                    break;
                case SqlRightType.Statement:
                    var stmt = GetStatement(condition);
                    var tokens = new List<SqlToken>();

                    tokens.AddRange(ParseRawString(statement, " " + rawString + " " + opString));
                    tokens.Add(SqlWhitespaceToken.Whitespace);
                    tokens.Add(new SqlCharacterToken(SqlCharacters.OpenParentheses));
                    tokens.Add(ParseStatement(stmt));
                    tokens.Add(new SqlCharacterToken(SqlCharacters.CloseParentheses));

                    return tokens;
                case SqlRightType.Value:
                default:
                    // Inline values are not accepted for ALL and ANY and throw.
                    throw new InvalidOperationException("Invalid operation.");
            }
            return ParseRawString(statement, rawString);
        }

        /// <summary>
        /// Takes a build statement directly, or the Statement of a builder; any other right value
        /// returns null.
        /// </summary>
        private SqlBuildStatement GetStatement(ConditionElement condition)
        {
            SqlBuildStatement stmt = null;
            if (typeof(SqlBuildStatement).IsAssignableFrom(condition.Right.GetType()))
            {
                stmt = (SqlBuildStatement)condition.Right;
            }
            else if (typeof(SqlBuilderBase).IsAssignableFrom(condition.Right.GetType()))
            {
                stmt = ((SqlBuilderBase)condition.Right).Statement;
            }

            return stmt;
        }
    }
}
