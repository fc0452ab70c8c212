using System;
using System.Collections.Generic;
using RalmeLia.Data;

namespace DallaVo.Data {
	/// <summary>
	/// Base of the PBSELECT clause parsers: each one starts on its own keyword and reads
	/// KEY=value pairs up to the closing parenthesis of its clause.
	/// </summary>
	internal abstract class PbSelectClauseParser : IPbSelectClauseParser {
		protected readonly DataContext _context;

		protected PbSelectClauseParser(DataContext context) {
			_context = context;
		}

		public abstract PbSelectClause Parse(IEnumerator<SqlToken> tokenizer);

		/// <summary>
		/// Moves from a keyword over its "=" to the value and returns the value token.
		/// </summary>
		protected SqlToken ParseAfterEqual(IEnumerator<SqlToken> tokenizer) {
			// The "=" must be the very next token, compared on its exact text; the end of input
			// also throws here.
			if(!tokenizer.MoveNext() || tokenizer.Current.Text != "=") {
				throw new ArgumentException("PBSELECT syntax error: '=' expected.");
			}

			if(!tokenizer.MoveNext()) {
				throw new ArgumentException("PBSELECT syntax error: value expected.");
			}

			return tokenizer.Current;
		}

		/// <summary>
		/// PowerBuilder writes a double quote inside a quoted value as ~".
		/// </summary>
		protected string GetIdentifier(string text) {
			// A null text stays null.
			return text?.Replace("~\"", "\"");
		}

		protected string GetTableIdentifier(string text) => GetIdentifier(text);

		protected string GetColumnIdentifier(string text) => GetIdentifier(text);

		protected string GetOrderIdentifier(string text) => GetIdentifier(text);

		protected string GetWhereExp1Identifier(string text) => GetIdentifier(text);

		protected string GetWhereExp2Identifier(string text) => GetIdentifier(text);

		protected static bool IsCloseParentheses(SqlToken token) {
			return token is SqlCharacterToken checkChar && checkChar.Character == SqlCharacters.CloseParentheses;
		}
	}

	/// <summary>
	/// PBSELECT Clause - DISTINCT
	/// </summary>
	internal class PbSelectDisctinctClauseParser : PbSelectClauseParser {
		public PbSelectDisctinctClauseParser(DataContext context) : base(context) { }

		public override PbSelectClause Parse(IEnumerator<SqlToken> tokenizer) {
			var pbKeyword = tokenizer.Current as PbSelectKeyword;
			if(pbKeyword == null || pbKeyword.Keyword != PbSelectKeywords.DISTINCT) {
				throw new InvalidCastException(tokenizer.Current.Text);
			}

			// Every token inside DISTINCT is passed over; the clause carries no data.
			while(tokenizer.MoveNext() && !IsCloseParentheses(tokenizer.Current)) {
			}

			return new PbSelectDistinctClause();
		}
	}

	/// <summary>
	/// PBSELECT Clause - COLUMN and COMPUTE
	/// </summary>
	internal class PbSelectColumnClauseParser : PbSelectClauseParser {
		public PbSelectColumnClauseParser(DataContext context) : base(context) { }

		public override PbSelectClause Parse(IEnumerator<SqlToken> tokenizer) {
			var pbKeyword = tokenizer.Current as PbSelectKeyword;
			if(pbKeyword == null || (pbKeyword.Keyword != PbSelectKeywords.COLUMN && pbKeyword.Keyword != PbSelectKeywords.COMPUTE)) {
				throw new InvalidCastException(tokenizer.Current.Text);
			}

			// One parser serves both keywords; the keyword decides the clause type.
			var clause = new PbSelectColumnClause(pbKeyword.Keyword == PbSelectKeywords.COMPUTE ? PbSelectClauseType.COMPUTE : PbSelectClauseType.COLUMN);
			while(tokenizer.MoveNext()) {
				if(tokenizer.Current is PbSelectKeyword checkKw) {
					switch(checkKw.Keyword) {
						case PbSelectKeywords.NAME:
							clause.Name = GetColumnIdentifier(ParseAfterEqual(tokenizer).Text);
							break;
						case PbSelectKeywords.ALIAS:
							clause.Alias = GetColumnIdentifier(ParseAfterEqual(tokenizer).Text);
							break;
					}
					continue;
				}

				// A comma anywhere before the close parenthesis marks the clause as having a
				// delimiter.
				if(tokenizer.Current is SqlCharacterToken checkChar && checkChar.Character == SqlCharacters.Comma) {
					clause.HasDelimiter = true;
				}

				if(IsCloseParentheses(tokenizer.Current)) {
					break;
				}
			}

			return clause;
		}
	}

	/// <summary>
	/// PBSELECT Clause - JOIN
	/// </summary>
	internal class PbSelectJoinClauseParser : PbSelectClauseParser {
		public PbSelectJoinClauseParser(DataContext context) : base(context) { }

		public override PbSelectClause Parse(IEnumerator<SqlToken> tokenizer) {
			var pbKeyword = tokenizer.Current as PbSelectKeyword;
			if(pbKeyword == null || pbKeyword.Keyword != PbSelectKeywords.JOIN) {
				throw new InvalidCastException(tokenizer.Current.Text);
			}

			var clause = new PbSelectJoinClause();
			while(tokenizer.MoveNext()) {
				// Outer tokens are checked before the keyword switch. Each one overwrites OuterId
				// and Outer, so the last one wins.
				if(tokenizer.Current is PbSelectOuter outer) {
					clause.OuterId = outer.OuterId;
					clause.Outer = GetWhereExp1Identifier(ParseAfterEqual(tokenizer).Text);
					continue;
				}

				if(tokenizer.Current is PbSelectKeyword checkKw) {
					switch(checkKw.Keyword) {
						case PbSelectKeywords.LEFT:
							clause.Left = GetWhereExp1Identifier(ParseAfterEqual(tokenizer).Text);
							break;
						case PbSelectKeywords.RIGHT:
							clause.Right = GetWhereExp2Identifier(ParseAfterEqual(tokenizer).Text);
							break;
						case PbSelectKeywords.OP:
							clause.Op = ParseAfterEqual(tokenizer).Text;
							break;
					}
					continue;
				}

				if(IsCloseParentheses(tokenizer.Current)) {
					break;
				}
			}

			return clause;
		}
	}

	/// <summary>
	/// PBSELECT Clause - GROUP
	/// </summary>
	internal class PbSelectGroupClauseParser : PbSelectClauseParser {
		public PbSelectGroupClauseParser(DataContext context) : base(context) { }

		public override PbSelectClause Parse(IEnumerator<SqlToken> tokenizer) {
			var pbKeyword = tokenizer.Current as PbSelectKeyword;
			if(pbKeyword == null || pbKeyword.Keyword != PbSelectKeywords.GROUP) {
				throw new InvalidCastException(tokenizer.Current.Text);
			}

			var clause = new PbSelectGroupClause();
			while(tokenizer.MoveNext()) {
				if(tokenizer.Current is PbSelectKeyword checkKw) {
					switch(checkKw.Keyword) {
						case PbSelectKeywords.NAME:
							clause.Name = GetColumnIdentifier(ParseAfterEqual(tokenizer).Text);
							break;
						case PbSelectKeywords.ALL:
							// ALL is a flag on its own; no "=" or value is read after it.
							clause.All = true;
							break;
					}
					continue;
				}

				if(IsCloseParentheses(tokenizer.Current)) {
					break;
				}
			}

			return clause;
		}
	}

	/// <summary>
	/// PBSELECT Clause - HAVING, read like WHERE.
	/// </summary>
	internal class PbSelectHavingClauseParser : PbSelectWhereClauseParser {
		public PbSelectHavingClauseParser(DataContext context) : base(context) { }

		protected override PbSelectKeywords ClauseKeyword => PbSelectKeywords.HAVING;

		protected override PbSelectWhereClause CreateClause() => new PbSelectHavingClause();
	}

	/// <summary>
	/// PBSELECT Clause - NEST: the sub-select of a WHERE or HAVING. Returns with the enumerator on
	/// the first token after the sub-select.
	/// </summary>
	internal class PbSelectNestClauseParser : PbSelectClauseParser {
		public PbSelectNestClauseParser(DataContext context) : base(context) { }

		public override PbSelectClause Parse(IEnumerator<SqlToken> tokenizer) {
			var pbKeyword = tokenizer.Current as PbSelectKeyword;
			if(pbKeyword == null || pbKeyword.Keyword != PbSelectKeywords.NEST) {
				throw new InvalidCastException(tokenizer.Current.Text);
			}

			if(!tokenizer.MoveNext() || tokenizer.Current.Text != "=") {
				throw new ArgumentException("PBSELECT syntax error: '=' expected.");
			}

			// Handed over with the enumerator on "=", so the union parser starts from there.
			return new PbSelectUnionStatementParser(_context).Parse(tokenizer);
		}
	}

	/// <summary>
	/// PBSELECT Clause - ARG
	/// </summary>
	internal class PbSelectArgClauseParser : PbSelectClauseParser {
		public PbSelectArgClauseParser(DataContext context) : base(context) { }

		public override PbSelectClause Parse(IEnumerator<SqlToken> tokenizer) {
			var pbKeyword = tokenizer.Current as PbSelectKeyword;
			if(pbKeyword == null || pbKeyword.Keyword != PbSelectKeywords.ARG) {
				throw new InvalidCastException(tokenizer.Current.Text);
			}

			var clause = new PbSelectArgClause();
			while(tokenizer.MoveNext()) {
				if(tokenizer.Current is PbSelectKeyword checkKw) {
					switch(checkKw.Keyword) {
						case PbSelectKeywords.NAME:
							// Name and type are kept as written; the ~" escape is not undone for
							// ARG.
							clause.Name = ParseAfterEqual(tokenizer).Text;
							break;
						case PbSelectKeywords.TYPE:
							clause.Type = ParseAfterEqual(tokenizer).Text;
							break;
					}
					continue;
				}

				if(IsCloseParentheses(tokenizer.Current)) {
					break;
				}
			}

			return clause;
		}
	}
}
