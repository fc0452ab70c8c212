/*
 * Parses a stored-procedure call in SQL text into a procedure name, an optional return-value
 * target and a list of arguments. The constructor runs the whole parse at once:
 * BuildStandardSyntax walks the base tokenizer's tokens, takes a token followed by "=" as the
 * return target and assembles the dotted name, then BuildParameter splits the remaining tokens at
 * top-level commas into token groups. GetProcedureParameters later turns each group into a
 * ParamValue. Any parenthesis among the arguments switches StatementType to SqlRaw and keeps that
 * argument as raw text.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;

namespace RalmeLia.Data
{
    internal class ProcedureSyntaxTokenizer : SqlTokenizerBase
    {
        #region Members

        /// <summary>
        /// Stays null until the first name token is found; while it is empty, BuildStandardSyntax
        /// is still reading the header rather than arguments.
        /// </summary>
        protected string _procedureName;
        protected string _returnParameter;
        /// <summary>
        /// One entry per argument, in order: that argument's tokens tagged Parameter or Raw. Value
        /// is never stored here; it is decided later in BuildParamValue.
        /// </summary>
        protected readonly IList<KeyValuePair<ParameterType, IList<string>>> _parameters;
        /// <summary>
        /// Supplies the identifier and placeholder characters that decide which tokens count as
        /// parameter references.
        /// </summary>
        protected readonly ISqlGenerationHelper _helper;

        #endregion Members

        /// <summary>
        /// All parsing is done during construction, so every getter reads finished results; _helper
        /// and _parameters must be assigned before BuildStandardSyntax runs because the parse uses
        /// both.
        /// </summary>
        public ProcedureSyntaxTokenizer(string sqlText, ISqlGenerationHelper helper)
                : base(sqlText, false)
        {
            _helper = helper;
            _parameters = new List<KeyValuePair<ParameterType, IList<string>>>();
            // Set before the parse, since BuildParameter overwrites it with SqlRaw when an
            // argument contains a parenthesis.
            StatementType = SqlStatementType.Procedure;
            BuildStandardSyntax();
        }

        #region Properties

        public SqlStatementType StatementType { get; private set; }

        /// <summary>
        /// The raw parameter.
        /// </summary>
        public string RawParameters { get; private set; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Returns the name exactly as assembled, schema parts and any ";" suffix included, or null
        /// when no name token was found.
        /// </summary>
        public virtual string GetProcedureName()
        {
            return _procedureName;
        }

        /// <summary>
        /// Converts the stored groups in order: a single token is a positional argument, three or
        /// more tokens are the named "name = value [direction]" form, and groups of zero or two
        /// tokens are dropped. The return target, when present, is appended last as a ReturnValue
        /// parameter, so callers matching by position see it after every argument.
        /// </summary>
        public IReadOnlyList<KeyValuePair<ParameterType, ParamValue>> GetProcedureParameters()
        {
            var parameters = new List<KeyValuePair<ParameterType, ParamValue>>();
            foreach (var parameter in _parameters)
            {
                if (parameter.Value.Count >= 1)
                {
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
            }

            if (!string.IsNullOrWhiteSpace(_returnParameter))
            {
                // A one-character placeholder gives the return value an empty name, so it can only
                // be matched by position.
                var parameterName = IsParameterPlaceholder(_returnParameter) ? string.Empty : GetParameterNameWithoutIdentifier(_returnParameter);
                parameters.Add(new KeyValuePair<ParameterType, ParamValue>(ParameterType.Parameter, ParamValue.ReturnValue<object>(parameterName)));
            }
            return parameters;
        }

        protected virtual KeyValuePair<ParameterType, ParamValue> BuildParamValue(string token)
        {
            ParameterType parameterType = ParameterType.Value;
            ParamValue paramValue;

            if (IsParameterPlaceholder(token) || IsParameter(token))
            {
                parameterType = ParameterType.Parameter;
                // The length test stops a one-character placeholder from being used as its own
                // name.
                string parameterName = token.Length > 1
                    ? GetParameterNameWithoutIdentifier(token)
                    : string.Empty;

                paramValue = CreateParamValue(parameterName, null, string.Empty);
            }
            else
            {
                paramValue = CreateParamValue(string.Empty, token, string.Empty);
            }

            return new KeyValuePair<ParameterType, ParamValue>(parameterType, paramValue);
        }

        /// <summary>
        /// For a Raw argument written as "name = (...)" the first two tokens are left out of the
        /// value; the stored list is not changed.
        /// </summary>
        protected virtual KeyValuePair<ParameterType, ParamValue> BuildParamValue(KeyValuePair<ParameterType, IList<string>> parameter)
        {
            ParameterType parameterType = ParameterType.Value;
            ParamValue paramValue;

            if (parameter.Key == ParameterType.Raw)
            {
                string name = string.Empty;

                // Tokens before the first parenthesis were stored with whitespace dropped, so in
                // "name = (...)" the second token is "=" itself.
                if (parameter.Value[1].Equals("="))
                {
                    name = GetParameterNameWithoutIdentifier(parameter.Value[0]);
                    parameter = new KeyValuePair<ParameterType, IList<string>>(parameter.Key, parameter.Value.Skip(2).ToList());
                }

                // Concatenation rebuilds the text from the kept tokens; for the tokens x = ( ? , ?
                // ) the name is "x" and the value "(?,?)".
                var value = string.Concat(parameter.Value);

                paramValue = ParamValue.New<string>(name, value);
                parameterType = ParameterType.Raw;
            }
            else
            {
                // Named form: token 0 is the name and token 2 the value; token 1 is taken to be
                // "=" without a check, and a fourth token, if present, is the direction.
                string value = parameter.Value[2];
                string direction = string.Empty;

                // A parameter reference as the value binds the argument to an outer parameter, so
                // no literal is kept; e.g. @b = @x output gives a Parameter named b with a null
                // value and Output direction.
                if (IsParameterPlaceholder(value) || IsParameter(value))
                {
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
        /// Blanks exec and execute in any case, so the header and argument loops skip them as empty
        /// tokens; other tokens pass through unchanged.
        /// </summary>
        protected virtual string ToStandardToken(string token)
        {
            if ("exec".Equals(token, StringComparison.OrdinalIgnoreCase)
                || "execute".Equals(token, StringComparison.OrdinalIgnoreCase))
            {
                token = string.Empty;
            }
            return token;
        }

        /// <summary>
        /// Only "output", in any case, gives Output; any other word, "out" included, gives Input.
        /// </summary>
        protected ParameterDirection GetDirection(string token)
        {
            return "output".Equals(token, StringComparison.OrdinalIgnoreCase)
               ? ParameterDirection.Output
               : ParameterDirection.Input;
        }

        protected bool IsParameter(string token)
        {
            if (token.Length > 1)
            {
                var firstChar = token[0];
                var lastChar = token[1];

                if (Equals(firstChar, '@') || Equals(firstChar, ':') || Equals(firstChar, _helper.ParameterIdentifier))
                {
                    return firstChar != lastChar;
                }
            }
            return false;
        }

        /// <summary>
        /// A placeholder is exactly one character that the helper accepts.
        /// </summary>
        protected virtual bool IsParameterPlaceholder(string token)
        {
            return token.Length == 1 && _helper.IsParameterPlaceholder(token[0]);
        }

        /// <summary>
        /// Strips one leading copy of the helper's identifier only; a token starting with any other
        /// prefix, such as ':', is returned whole.
        /// </summary>
        protected string GetParameterNameWithoutIdentifier(string token)
        {
            return token.Length > 0 && token[0] == _helper.ParameterIdentifier
                ? token.Substring(1)
                : token;
        }

        #endregion Methods

        #region Routine Syntax Parse

        /// <summary>
        /// Header pass: blank tokens are skipped; until a name exists, a token followed by "="
        /// becomes the return target, a bare "=" and the token "1" are skipped, and any other token
        /// starts the name. The first non-empty token after the name starts the arguments, and the
        /// loop stops there because BuildParameter consumes everything that follows.
        /// </summary>
        private void BuildStandardSyntax()
        {
            IList<string> rawTokens = GetTokens();

            for (int index = 0; index < rawTokens.Count; index++)
            {
                string rawToken = rawTokens[index];
                string token = ToStandardToken(rawToken);

                if (!string.IsNullOrWhiteSpace(token))
                {
                    if (string.IsNullOrWhiteSpace(_procedureName))
                    {
                        if (!"1".Equals(token))
                        {
                            // Looks past whitespace tokens, so a return target spaced away from
                            // its "=" is still recognised.
                            string nextToken = GetNextNotEmptyToken(index + 1, rawTokens);

                            if ("=".Equals(nextToken, StringComparison.OrdinalIgnoreCase))
                            {
                                _returnParameter = rawToken;
                            }
                            else if (!rawToken.Equals("="))
                            {
                                // index is passed by reference so the loop resumes after the last
                                // name part instead of rereading "." or ";" tokens as arguments.
                                _procedureName = BuildProcedureName(rawTokens, ref index);
                            }
                        }
                    }
                    else
                    {
                        BuildParameter(rawTokens, index);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the first non-whitespace token from index on, an empty string when index is
        /// already past the end, or the last token itself when only whitespace remains.
        /// </summary>
        private string GetNextNotEmptyToken(int index, IList<string> tokens)
        {
            if (index >= tokens.Count)
            {
                return string.Empty;
            }
            string token = tokens[index];

            while (string.IsNullOrWhiteSpace(token))
            {
                index++;
                if (index >= tokens.Count)
                {
                    break;
                }
                token = tokens[index];
            }

            return token;
        }

        /// <summary>
        /// Splits the argument tokens at commas outside parentheses. The stack holds open
        /// parentheses: a token unlike the top closes one, a token equal to it opens another.
        /// Inside a raw argument whitespace tokens are kept so its text can be rebuilt; elsewhere
        /// blank and exec tokens are dropped.
        /// </summary>
        private void BuildParameter(IList<string> rawTokens, int startIndex)
        {
            IList<string> value = new List<string>();
            var quotes = new Stack<string>();
            string rawParameters = string.Empty;
            bool isSqlRawParameter = false;

            for (int index = startIndex; index < rawTokens.Count; index++)
            {
                string rawToken = rawTokens[index];
                string token = rawToken;

                // Every token goes into RawParameters except a ")" with no open parenthesis left,
                // which also does not change the nesting.
                if (!rawToken.Equals(")") || quotes.Count >= 1)
                {
                    rawParameters += rawToken;
                }

                // A parenthesis marks the current argument as raw and the statement as SqlRaw; for
                // @a = (1), 2 the stack gains "(" and loses it at ")", so only the first argument
                // is raw while StatementType stays SqlRaw.
                if ((quotes.Count >= 1 || !rawToken.Equals(")"))
                    && (rawToken.Equals("(") || rawToken.Equals(")")))
                {
                    StatementType = SqlStatementType.SqlRaw;
                    isSqlRawParameter = true;

                    if (quotes.Count > 0 && !quotes.Peek().Equals(rawToken))
                    {
                        quotes.Pop();
                    }
                    else
                    {
                        quotes.Push(rawToken);
                    }
                }
                else
                {
                    token = ToStandardToken(rawToken);
                }

                // In raw mode even whitespace tokens are kept, and an argument stays raw until its
                // closing comma.
                if (!string.IsNullOrWhiteSpace(token) || isSqlRawParameter)
                {
                    // Only top-level commas end an argument; each comma starts a fresh list, so
                    // ",," stores an empty group that GetProcedureParameters later drops.
                    if (rawToken == ","
                        && quotes.Count < 1)
                    {
                        ParameterType parameterType = isSqlRawParameter
                            ? ParameterType.Raw
                            : ParameterType.Parameter;

                        _parameters.Add(new KeyValuePair<ParameterType, IList<string>>(parameterType, value));
                        isSqlRawParameter = false;
                        value = new List<string>();
                    }
                    else
                    {
                        value.Add(token);
                    }
                }
            }

            // A trailing comma leaves an empty list here, which is not stored.
            if (value.Count > 0)
            {
                ParameterType parameterType = isSqlRawParameter
                    ? ParameterType.Raw
                    : ParameterType.Parameter;
                _parameters.Add(new KeyValuePair<ParameterType, IList<string>>(parameterType, value));
            }

            RawParameters = rawParameters;
        }

        /// <summary>
        /// Joins dot-separated parts and an optional ";" suffix: the tokens dbo . MyProc ; 2 give
        /// "dbo.MyProc;2". On return index points at the last token used, so the caller's loop
        /// increment moves past it.
        /// </summary>
        private string BuildProcedureName(IList<string> tokens, ref int index)
        {
            StringBuilder procedureName = new StringBuilder(tokens[index]);

            if (tokens.Count > (index + 1))
            {
                string token = tokens[index + 1];

                while (token == ".")
                {
                    procedureName.Append(token);
                    index += 2; procedureName.Append(tokens[index]);

                    if (tokens.Count <= (index + 1))
                    {
                        break;
                    }
                    token = tokens[index + 1];
                }

                // A ";" after the name is kept together with the token that follows it.
                if (";".Equals(token))
                {
                    index++; procedureName.Append(token);
                    if (tokens.Count > (index + 1))
                    {
                        procedureName.Append(tokens[++index]);
                    }
                }
            }

            return procedureName.ToString();
        }

        /// <summary>
        /// Returns true only when a matching pair of single or double quotes surrounds the text;
        /// otherwise value stays the input text.
        /// </summary>
        protected bool TryTrimQuoteCharacter(string text, out string value)
        {
            value = text;

            if (string.IsNullOrWhiteSpace(text))
            {
                return false;
            }

            // Only the outer pair is removed and a doubled quote inside stands for one, so
            // "'it''s'" becomes "it's".
            if (text.StartsWith("'") && text.EndsWith("'"))
            {
                value = text.Substring(1, text.Length - 2).Replace("''", "'");
                return true;
            }

            // Double-quoted text follows the same rule, with a doubled double quote standing for
            // one.
            if (text.StartsWith("\"") && text.EndsWith("\""))
            {
                value = text.Substring(1, text.Length - 2).Replace("\"\"", "\"");
                return true;
            }

            return false;
        }

        /// <summary>
        /// The name loses its identifier and an empty direction means Input; quoted text becomes a
        /// string without its quotes, "null" in any case becomes a null value, and any other text,
        /// such as 42, is kept unconverted as an object.
        /// </summary>
        private ParamValue CreateParamValue(string parameterName, string value, string direction)
        {
            parameterName = GetParameterNameWithoutIdentifier(parameterName);

            ParamValue paramValue;
            ParameterDirection directionValue
                = string.IsNullOrWhiteSpace(direction)
                    ? ParameterDirection.Input
                    : GetDirection(direction);
            string quotedValue;

            // value is null for parameter references; they skip both checks and reach the last
            // branch with a null value.
            if (value != null && TryTrimQuoteCharacter(value, out quotedValue))
            {
                paramValue = ParamValue.New<string>(parameterName, quotedValue, directionValue);
            }
            else if ("null".Equals(value, StringComparison.OrdinalIgnoreCase))
            {
                paramValue = ParamValue.New<object>(parameterName, null, directionValue);
            }
            else
            {
                paramValue = ParamValue.New<object>(parameterName, value, directionValue);
            }

            return paramValue;
        }

        #endregion
    }
}
