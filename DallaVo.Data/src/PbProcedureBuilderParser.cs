/*
 * Turns a PowerBuilder-style procedure call into a procedure builder obtained by name from
 * PbSqlBuilderFactory.Current. For retrieval, ParsePbSelectProcedure extracts the procedure text
 * after EXECUTE and collects, in order of appearance, the arguments that its :name references and
 * literal values bind to. For updates, ParsePbUpdateProcedure keeps only identifier text and the
 * arguments pass through as given. ParseSqlBuilderParameter then maps those arguments to builder
 * parameters.
 */
using RalmeLia.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using DallaVo.Data.Properties;
using RalmeLia.Commons;

namespace DallaVo.Data
{
    class PbProcedureBuilderParser : IPbSqlBuilderParser
    {
        /// <summary>
        /// Set once in the constructor; false sends Parse through the update pass, which neither
        /// filters nor reorders the arguments.
        /// </summary>
        private readonly bool _isRetrieve;
        private readonly string _builderName;

        public PbProcedureBuilderParser(string builderName, bool isRetrieve = true)
        {
            _isRetrieve = isRetrieve;
            _builderName = builderName;
        }

        public ISqlBuilder Parse(string procedureText, params PbSelectArgument[] arguments)
        {
            if (_isRetrieve)
            {
                arguments = ParsePbSelectProcedure(ref procedureText, arguments);
            }
            else
            {
                procedureText = ParsePbUpdateProcedure(procedureText);
            }

            var parameters = ParseSqlBuilderParameter(arguments);

            // Trim removes the whitespace that the select pass appends between EXECUTE and the
            // procedure name, since blank tokens are kept there while the collected text is still
            // blank.
            return PbSqlBuilderFactory.Current.Create<ISqlProcedureBuilder>(_builderName)
                .Procedure(procedureText.Trim(), parameters);
        }

        /// <summary>
        /// Concatenates the text of identifier tokens up to the first semicolon with no separators,
        /// dropping whitespace and every other token, so nothing after the semicolon reaches the
        /// procedure text.
        /// </summary>
        private string ParsePbUpdateProcedure(string procedureText)
        {
            var result = new StringBuilder();
            using (var token = new PbProcedureTokenizer(procedureText))
            {
                while (token.MoveNext())
                {
                    if (token.Current.Type == SqlTokenType.Identifier)
                    {
                        result.Append(token.Current.Text);
                    }
                    else
                        if (token.Current is SqlCharacterToken t && t.Text == SqlCharacters.Semicolon.ToString())
                    {
                        break;
                    }
                }
            }

            return result.ToString();
        }

        private PbSelectArgument[] ParsePbSelectProcedure(ref string procedureText, params PbSelectArgument[] arguments)
        {
            var result = new StringBuilder();
            var usedArguments = new List<PbSelectArgument>();
            using (var token = new PbProcedureTokenizer(procedureText))
            {
                // isSelectSql turns on at EXECUTE; isSelectSqoEnd turns on at the first blank
                // token after non-blank text or at a semicolon, and from then on tokens are read
                // as parameter names and arguments instead of procedure text.
                var isSelectSql = false;
                var isSelectSqoEnd = false;
                var paramName = string.Empty;
                while (token.MoveNext())
                {
                    if (token.Current is SqlKeywordToken tokenKeyword && tokenKeyword.Keyword == SqlKeywords.EXECUTE)
                    {
                        isSelectSql = true;
                    }
                    else
                    {
                        if (token.Current is SqlCharacterToken tokenChar && tokenChar.Character == SqlCharacters.Semicolon)
                        {
                            isSelectSqoEnd = true;
                            // skip the tokens after the semicolon up to and including the first non-blank one
                            while (token.MoveNext())
                            {
                                if (!string.IsNullOrWhiteSpace(token.Current.Text))
                                {
                                    break;
                                }
                            }

                            continue;
                        }

                        // A blank token ends the procedure text only once some non-blank text has
                        // been collected, so the spaces right after EXECUTE are appended rather
                        // than ending it early.
                        if (isSelectSql && !isSelectSqoEnd && string.IsNullOrWhiteSpace(token.Current.Text) && !string.IsNullOrWhiteSpace(result.ToString()))
                        {
                            isSelectSqoEnd = true;
                        }
                        else if (isSelectSql && !isSelectSqoEnd)
                        {
                            result.Append(token.Current.Text);
                        }
                    }

                    if (isSelectSqoEnd)
                    {
                        // A plain identifier seen before an argument is held as the name of the
                        // procedure parameter that the next argument binds to.
                        if (token.Current.Type == SqlTokenType.Identifier && !token.Current.Text.StartsWith(":"))
                        {
                            paramName = token.Current.Text?.Trim();
                        }

                        var arg = ParseArgument(token.Current, arguments, usedArguments, paramName);
                        if (arg != null)
                        {
                            // Clearing the held name keeps it from being reused, so an argument
                            // with no identifier before it gets an empty ParameterName.
                            paramName = string.Empty;
                            usedArguments.Add(arg);
                        }
                    }

                }
            }

            procedureText = result.ToString();
            return usedArguments.ToArray();
        }

        /// <summary>
        /// Returns null for tokens that carry no argument; a :name token yields the matching caller
        /// argument, and any other token, such as a literal, yields a new object-typed Input
        /// argument named by a fresh GUID string with the token text as its default value.
        /// </summary>
        private PbSelectArgument ParseArgument(SqlToken token, PbSelectArgument[] arguments, IList<PbSelectArgument> usedArguments, string parameterName)
        {
            PbSelectArgument result = null;
            if (string.IsNullOrWhiteSpace(token.Text) ||
                token.Type == SqlTokenType.None ||
                token.IsCharacter(SqlCharacters.Comma) ||
                token.IsCharacter(SqlCharacters.Semicolon) ||
                    (token.Type == SqlTokenType.Identifier && !token.Text.StartsWith(":")))
            {
                return result;
            }

            if (token.Text.StartsWith(":"))
            {
                var name = Utils.TrimStartPunctuation(token.Text);
                result = arguments.FirstOrDefault(m => name.Equals(m.Name, StringComparison.OrdinalIgnoreCase));
                if (result == null)
                {
                    // A reference with no matching argument, compared by name ignoring case, fails
                    // the whole parse.
                    throw new ArgumentException(string.Format(Resource.PARAMETER_NOTFOUND_EXCEPTION, name));
                }

                // A second reference to the same argument gets a new Input copy, so each
                // occurrence carries its own ParameterName and the first binding is not
                // overwritten.
                if (usedArguments.Contains(result))
                {
                    result = new PbSelectArgument(result.Name, result.ColumnName, result.ArgumentType, false,
                        System.Data.ParameterDirection.Input)
                    {
                        ParameterName = parameterName
                    };
                }
                else if (_isRetrieve)
                {
                    // This writes the parameter name onto the caller's own argument object.
                    result.ParameterName = parameterName;
                }
            }
            else
            {
                result = new PbSelectArgument(Guid.NewGuid().ToString(), "", typeof(object), false, System.Data.ParameterDirection.Input)
                {
                    DefaultValue = token.Text,
                    ParameterName = parameterName
                };
            }


            return result;
        }

        private ISqlBuilderParameter[] ParseSqlBuilderParameter(PbSelectArgument[] arguments)
        {
            var generator = new ParameterNameGenerator();
            var list = new List<ISqlBuilderParameter>();
            foreach (var argument in arguments)
            {
                var name = argument.Name;
                if (string.IsNullOrWhiteSpace(name))
                {
                    // Only arguments passed in with a blank name reach the generator; literal
                    // arguments already carry a GUID name.
                    name = generator.GenerateNext();
                }

                var parameter = new SqlBuilderParameter(name, argument.ArgumentType, argument.Direction)
                {
                    Value = argument.DefaultValue,
                    ParameterName = argument.ParameterName,
                };

                list.Add(parameter);
            }

            return list.ToArray();
        }
    }
}
