/*
 * Parses one PBSELECT block from a shared token enumerator into a PbSelectSelectStatement. The
 * constructor builds one sub-parser per clause kind, all given the same DataContext. Parse hands
 * the same enumerator to whichever sub-parser matches the current keyword, so each sub-parser
 * advances the stream itself and returns a clause that is cast to its concrete type. Parsing ends
 * at a closing parenthesis or when the tokens run out.
 */
using System;
using System.Collections.Generic;
using RalmeLia.Data;

namespace DallaVo.Data
{
	/// <summary>
	/// PowerBuilder select statement clause parser.
	/// </summary>
	internal class PbSelectSelectStatementParser : IPbSelectClauseParser
	{
		/// <summary>
		/// Each clause parser is created once in the constructor and reused for every Parse call on
		/// this instance.
		/// </summary>
		private readonly IPbSelectClauseParser _versionParser;
		private readonly IPbSelectClauseParser _distictParser;
		private readonly IPbSelectClauseParser _tableParser;
		private readonly IPbSelectClauseParser _columnParser;
		private readonly IPbSelectClauseParser _whereParser;
		private readonly IPbSelectClauseParser _orderParser;
		private readonly IPbSelectClauseParser _havingParser;
		private readonly IPbSelectClauseParser _joinParser;
		private readonly IPbSelectClauseParser _groupParser;

		public PbSelectSelectStatementParser(DataContext context)
		{
			this._versionParser = new PbSelectVersionClauseParser(context);
			this._distictParser = new PbSelectDisctinctClauseParser(context);
			this._tableParser = new PbSelectTableClauseParser(context);
			this._whereParser = new PbSelectWhereClauseParser(context);
			this._orderParser = new PbSelectOrderClauseParser(context);
			this._havingParser = new PbSelectHavingClauseParser(context);
			this._joinParser = new PbSelectJoinClauseParser(context);
			this._groupParser = new PbSelectGroupClauseParser(context);
			this._columnParser = new PbSelectColumnClauseParser(context);
		}

		/// <summary>
		/// Expects Current to already be on the PBSELECT keyword, so the caller must position the
		/// enumerator first. Whatever token a sub-parser leaves as Current is passed over by the
		/// next MoveNext before it is examined.
		/// </summary>
		public PbSelectClause Parse(IEnumerator<SqlToken> tokenizer)
		{
			PbSelectSelectStatement result = new PbSelectSelectStatement();
			if (tokenizer.Current is PbSelectKeyword keywords && keywords.Keyword == PbSelectKeywords.PBSELECT)
			{
				while (tokenizer.MoveNext())
				{
					// check keywords
					if (tokenizer.Current is PbSelectKeyword keyword)
					{
						switch (keyword.Keyword)
						{
							// Version and Distinct hold a single value, so a repeated clause
							// replaces the earlier one; the list-valued clauses below accumulate
							// in input order.
							case PbSelectKeywords.VERSION:
								{
									result.Version = (PbSelectVersionClause)this._versionParser.Parse(tokenizer);
									break;
								}
							case PbSelectKeywords.DISTINCT:
								{
									result.Distinct = (PbSelectDistinctClause)this._distictParser.Parse(tokenizer);
									break;
								}
							case PbSelectKeywords.TABLE:
								{
									var table = (PbSelectTableClause)this._tableParser.Parse(tokenizer);
									result.Tables.Add(table);
									break;
								}
							// COLUMN and COMPUTE share one parser and one Columns list.
							case PbSelectKeywords.COLUMN:
							case PbSelectKeywords.COMPUTE:
								{
									var column = (PbSelectColumnClause)this._columnParser.Parse(tokenizer);
									result.Columns.Add(column);
									break;
								}
							case PbSelectKeywords.WHERE:
								{
									var where = (PbSelectWhereClause)this._whereParser.Parse(tokenizer);
									result.Wheres.Add(where);
									break;
								}
							case PbSelectKeywords.ORDER:
								{
									var order = (PbSelectOrderClause)this._orderParser.Parse(tokenizer);
									result.Orders.Add(order);
									break;
								}
							case PbSelectKeywords.HAVING:
								{
									var having = (PbSelectHavingClause)this._havingParser.Parse(tokenizer);
									result.Havings.Add(having);
									break;
								}
							case PbSelectKeywords.JOIN:
								{
									var join = (PbSelectJoinClause)this._joinParser.Parse(tokenizer);
									result.Joins.Add(join);
									break;
								}
							case PbSelectKeywords.GROUP:
								{
									var group = (PbSelectGroupClause)this._groupParser.Parse(tokenizer);
									result.Groups.Add(group);
									break;
								}
							// Unrecognised keywords are skipped, and so is any non-keyword token
							// other than a closing parenthesis.
							default:
								break;
						}
					}
					else if (tokenizer.Current is SqlCharacterToken charToken && charToken.Character == SqlCharacters.CloseParentheses)
						break;
				}
			}
			else
			{
				// A starting token other than the PBSELECT keyword is rejected, with that token's
				// text as the message.
				throw new InvalidCastException(tokenizer.Current.Text);
			}
			// Also reached when the tokens run out before a closing parenthesis, which returns the
			// partial statement.
			return result;
		}
	}
}
