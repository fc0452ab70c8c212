using System;
using System.Collections.Generic;
using System.Globalization;
using RalmeLia.Data;

namespace DallaVo.Data {
	/// <summary>
	/// PBSELECT Clause - ORDER
	/// </summary>
	internal class PbSelectOrderClauseParser : PbSelectClauseParser {
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="context"></param>
		public PbSelectOrderClauseParser(DataContext context) : base(context) { }

		/// <summary>
		/// Parse data for this clause
		/// </summary>
		/// <param name="tokenizer"></param>
		/// <returns></returns>
		/// <exception cref="InvalidCastException"></exception>
		public override PbSelectClause Parse(IEnumerator<SqlToken> tokenizer) {
			// Each clause parser expects the enumerator to sit on its own keyword when called, and
			// returns with it on the closing parenthesis of the clause or at the end of input.
			var clause    = new PbSelectOrderClause();
			var pbKeyword = tokenizer.Current as PbSelectKeyword;
			if(pbKeyword == null || pbKeyword.Keyword != PbSelectKeywords.ORDER) {
				// A parser handed a section of another kind fails at once rather than reading it
				// as this clause.
				throw new InvalidCastException(tokenizer.Current.Text);
			}

			while(tokenizer.MoveNext()) {
				var checkKw = tokenizer.Current as PbSelectKeyword;
				if(checkKw != null) {
					switch(checkKw.Keyword) {
						case PbSelectKeywords.NAME: {
							// ParseAfterEqual moves the enumerator on to the value, so the
							// close-parenthesis check below sees the value token rather than the
							// keyword.
							var token = ParseAfterEqual(tokenizer);
							clause.Name = GetOrderIdentifier(token.Text);
							break;
						}
						case PbSelectKeywords.ASC: {
							var token = ParseAfterEqual(tokenizer);
							if(clause != null) {
								clause.Asc = token.Text.ToBoolean();
							}

							break;
						}
					}
				}

				// This check runs for keyword tokens too, so the loop ends at the first close
				// parenthesis after a NAME or ASC value.
				var checkChar = tokenizer.Current as SqlCharacterToken;
				if(checkChar != null && checkChar.Character == SqlCharacters.CloseParentheses) {
					break;
				}
			}

			return clause;
		}
	}

	/// <summary>
	/// PBSELECT Clause - TABLE
	/// </summary>
	internal class PbSelectTableClauseParser : PbSelectClauseParser {
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="context"></param>
		public PbSelectTableClauseParser(DataContext context) : base(context) { }

		/// <summary>
		/// Parse data for this clause
		/// </summary>
		/// <param name="tokenizer"></param>
		/// <returns></returns>
		/// <exception cref="InvalidCastException"></exception>
		public override PbSelectClause Parse(IEnumerator<SqlToken> tokenizer) {
			// Shaped like the ORDER parser; only NAME and ALIAS are read, and any other keyword,
			// such as DBNAME, is passed over.
			var clause    = new PbSelectTableClause();
			var pbKeyword = tokenizer.Current as PbSelectKeyword;
			if(pbKeyword == null || pbKeyword.Keyword != PbSelectKeywords.TABLE) {
				throw new InvalidCastException(tokenizer.Current.Text);
			}

			while(tokenizer.MoveNext()) {
				var checkKw = tokenizer.Current as PbSelectKeyword;
				if(checkKw != null) {
					switch(checkKw.Keyword) {
						case PbSelectKeywords.NAME: {
							var token = ParseAfterEqual(tokenizer);
							clause.Name = GetTableIdentifier(token.Text);
							break;
						}
						case PbSelectKeywords.ALIAS: {
							var token = ParseAfterEqual(tokenizer);
							clause.Alias = GetTableIdentifier(token.Text);
							break;
						}
					}
				}

				var checkChar = tokenizer.Current as SqlCharacterToken;
				if(checkChar != null && checkChar.Character == SqlCharacters.CloseParentheses) {
					break;
				}
			}

			return clause;
		}
	}

	/// <summary>
	/// PBSelect Clause - VERSION
	/// </summary>
	internal class PbSelectVersionClauseParser : PbSelectClauseParser {
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="context"></param>
		public PbSelectVersionClauseParser(DataContext context) : base(context) { }

		/// <summary>
		/// Parse data for this clause
		/// </summary>
		/// <param name="tokenizer"></param>
		/// <returns></returns>
		/// <exception cref="InvalidCastException"></exception>
		public override PbSelectClause Parse(IEnumerator<SqlToken> tokenizer) {
			// Every numeric token before the closing parenthesis overwrites Version, so the last
			// number wins.
			var clause    = new PbSelectVersionClause();
			var pbKeyword = tokenizer.Current as PbSelectKeyword;
			if(pbKeyword == null || pbKeyword.Keyword != PbSelectKeywords.VERSION) {
				throw new InvalidCastException(tokenizer.Current.Text);
			}

			while(tokenizer.MoveNext()) {
				var checkChar = tokenizer.Current as SqlCharacterToken;
				if(checkChar != null && checkChar.Character == SqlCharacters.CloseParentheses) {
					break;
				}

				var checkNumeric = tokenizer.Current as SqlNumericToken;
				if(checkNumeric != null) {
					// Text with a decimal point, such as 5.00, is read as a decimal and its whole
					// part kept.
					clause.Version = (int)decimal.Parse(checkNumeric.Text, CultureInfo.InvariantCulture);
				}
			}

			return clause;
		}
	}

	/// <summary>
	/// PBSelect Clause - WHERE
	/// </summary>
	internal class PbSelectWhereClauseParser : PbSelectClauseParser {
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="context"></param>
		public PbSelectWhereClauseParser(DataContext context) : base(context) { }

		/// <summary>
		/// The keyword that opens the clause, and the clause it is read into.
		/// </summary>
		protected virtual PbSelectKeywords ClauseKeyword => PbSelectKeywords.WHERE;

		protected virtual PbSelectWhereClause CreateClause() => new PbSelectWhereClause();

		/// <summary>
		/// Parse data for this clause
		/// </summary>
		/// <param name="tokenizer"></param>
		/// <returns></returns>
		/// <exception cref="InvalidCastException"></exception>
		public override PbSelectClause Parse(IEnumerator<SqlToken> tokenizer) {
			var clause    = CreateClause();
			var pbKeyword = tokenizer.Current as PbSelectKeyword;
			if(pbKeyword == null || pbKeyword.Keyword != ClauseKeyword) {
				throw new InvalidCastException(tokenizer.Current.Text);
			}

			// The nested parser leaves the enumerator already moved on, so the next pass must read
			// Current without calling MoveNext again.
			var skipMove = false;
			// The WHERE section can repeat EXP1, OP, EXP2 and LOGIC; each repeat overwrites the
			// property set earlier, so only the last value of each is kept.
			while(skipMove || tokenizer.MoveNext()) {
				skipMove = false;

				var checkKw = tokenizer.Current as PbSelectKeyword;
				if(checkKw != null) {
					switch(checkKw.Keyword) {
						case PbSelectKeywords.EXP1: {
							var token = ParseAfterEqual(tokenizer);
							clause.Exp1 = GetWhereExp1Identifier(token.Text);
							break;
						}
						case PbSelectKeywords.EXP2: {
							var token = ParseAfterEqual(tokenizer);
							clause.Exp2 = GetWhereExp2Identifier(token.Text);
							break;
						}
						case PbSelectKeywords.OP: {
							var token = ParseAfterEqual(tokenizer);
							clause.Op = token.Text;
							break;
						}
						case PbSelectKeywords.NEST: {
							skipMove = true; // Nested parser already moved position

							IPbSelectClauseParser parser = new PbSelectNestClauseParser(_context);
							clause.Nest = (PbSelectUnionStatement)parser.Parse(tokenizer);

							// Both checks end the case the same way, so whatever follows the
							// nested part, the next pass reads it as it stands.
							if(tokenizer.Current.Text == "LOGIC") {
								// Skip move, already next position
								break;
							}

							checkKw = tokenizer.Current as PbSelectKeyword;
							if(checkKw != null && checkKw.Keyword == PbSelectKeywords.LOGIC) {
								// Skip move, already next position
								break;
							}

							break;
						}
						case PbSelectKeywords.LOGIC: {
							// Any LOGIC text other than "and" or "or", ignoring case, is stored as
							// Nothing rather than rejected.
							var text = ParseAfterEqual(tokenizer).Text;
							if(text.Equals("and", StringComparison.OrdinalIgnoreCase)) {
								clause.Logic = PbSelectWhereLogic.And;
							}
							else if(text.Equals("or", StringComparison.OrdinalIgnoreCase)) {
								clause.Logic = PbSelectWhereLogic.Or;
							}
							else {
								clause.Logic = PbSelectWhereLogic.Nothing;
							}

							break;
						}
					}

					// A keyword token never ends the clause; only a close parenthesis that is not
					// a keyword does.
					continue;
				}

				var checkChar = tokenizer.Current as SqlCharacterToken;
				if(checkChar != null && checkChar.Character == SqlCharacters.CloseParentheses) {
					break;
				}
			}

			return clause;
		}
	}
}
