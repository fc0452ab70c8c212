using System;
using System.Collections.Generic;
using System.Linq;
using RalmeLia.Data;

namespace DallaVo.Data {
	/// <summary>
	/// PBSELECT tokenizer
	///   * Do not allow argument name is duplicate.
	///   * Modify text format from @name to :name.
	/// </summary>
	internal class PbSelectBuilderTokenizer : SqlTokenizer {
		private readonly IList<string> _pbTokens;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="sqlText">SQL text</param>
		/// <param name="helper"></param>
		public PbSelectBuilderTokenizer(string sqlText, ISqlGenerationHelper helper) : this(sqlText, helper, false) { }

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="sqlText">SQL text</param>
		/// <param name="helper"></param>
		/// <param name="buildSqlParameter"></param>
		public PbSelectBuilderTokenizer(string sqlText, ISqlGenerationHelper helper, bool buildSqlParameter) : base(sqlText, helper) {
			// Names are matched ignoring case, so :Id and :ID count as one parameter.
			Parameters = new Dictionary<string, IAdoDbParameter>(StringComparer.OrdinalIgnoreCase);
			// _pbTokens starts as a copy, so the PowerBuilder form and the database form of each
			// token can be rewritten apart from each other.
			_pbTokens  = _tokens.ToList();
			if(buildSqlParameter) BuildSqlParameter();
		}

		/// <summary>
		/// Returns specified parameters used in this command
		/// </summary>
		/// <param name="sqlParameters"></param>
		/// <returns></returns>
		/// <exception cref="ArgumentException"></exception>
		public ISqlParameter[] GetUsedParameter(ISqlParameter[] sqlParameters) {
			var usedParameters = new List<ISqlParameter>();
			foreach(var parameter in Parameters) {
				// Names are compared here ignoring case, like the dictionary keys.
				var sqlParameter = sqlParameters?.FirstOrDefault(m => m.Name.Equals(parameter.Key, StringComparison.OrdinalIgnoreCase));
				// Every parameter found in the SQL must be supplied, or the whole call fails;
				// supplied values that the SQL never uses are left out.
				if(sqlParameter == null || !(parameter.Value is AdoDbParameter)) {
					throw new ArgumentException();
				}

				usedParameters.Add(sqlParameter);
			}

			return usedParameters.ToArray();
		}

		/// <summary>
		/// Returns SQL string
		/// </summary>
		/// <returns></returns>
		public string GetSqlString() {
			// Tokens are joined with no separator, so any whitespace must already exist as tokens
			// of its own.
			return string.Join(string.Empty, _tokens);
		}

		/// <summary>
		/// Returns PBSELECT SQL string
		/// </summary>
		/// <returns></returns>
		public string GetPbSqlString() {
			return string.Join(string.Empty, _pbTokens);
		}

		#region Private members

		private const char PBPARAMETERIDENTIFIER = ':';

		/// <summary>
		/// Check is parameter expression
		/// </summary>
		/// <param name="text"></param>
		/// <returns></returns>
		protected override bool IsParameter(string text) {
			// A colon followed by a letter counts as a parameter; "::" or ":1" do not.
			return text.Length > 1 && Equals(text[0], PBPARAMETERIDENTIFIER) && char.IsLetter(text[1]);
		}

		private IDictionary<string, IAdoDbParameter> Parameters { get; }

		private void BuildSqlParameter() {
			for(var i = 0; i < _tokens.Count; i++) {
				var token = _tokens[i];

				if(token.Length > 1) {
					char firstChar  = token[0];
					var  secondChar = token[1];
					// A repeated first character, as in "@@" or "::", is not taken as a parameter.
					if((Equals(firstChar, '@') || Equals(firstChar, PBPARAMETERIDENTIFIER)
					                           || Equals(firstChar, _helper.ParameterIdentifier)) && (firstChar != secondChar)) {
						// The name keeps its original case, so the first spelling met becomes the
						// key, and later spellings differing only in case reuse that entry.
						var name                   = token.Substring(1);
						var sqlParameterIdentifier = _helper.GenerateParameterName(name);

						_pbTokens[i] = $"{PBPARAMETERIDENTIFIER}{name}";
						_tokens[i]   = sqlParameterIdentifier;

						if(!Parameters.ContainsKey(name)) {
							Parameters.Add(name, new AdoDbParameter(sqlParameterIdentifier, null, typeof(object)));
						}
					}
				}
				else if(token.Length == 1) {
					var firstChar = token[0];
					if(_helper.IsParameterPlaceholder(firstChar)) {
						// Placeholders are named by the current count, so with two named
						// parameters already stored the next "?"-style placeholder becomes P2.
						var name = $"P{Parameters.Count}";
						// Add throws if the SQL already holds a named parameter called P followed
						// by that number.
						Parameters.Add(name, new AdoDbParameter(name, null, typeof(object)));
						_tokens[i]   = $"{_helper.ParameterIdentifier}{name}";
						_pbTokens[i] = $"{PBPARAMETERIDENTIFIER}{name}";
					}
				}
			}
		}

		/// <summary>
		/// PowerBuilder not using support keyword
		/// </summary>
		/// <param name="text"></param>
		/// <param name="keyword"></param>
		/// <returns></returns>
		protected override bool IsKeyword(string text, out SqlKeywordToken keyword) {
			// Reporting no keywords keeps reserved words as plain tokens in both output strings.
			keyword = null;
			return false;
		}

		#endregion
	}
}
