/*
 * Reads a select with its unions and trailing orders from a token enumerator. Each PBSELECT is
 * delegated to the select-statement parser. Each UNION starts a recursive Parse whose result is
 * stored as a nested union, and ORDER clauses are collected at this level.
 */
using System;
using System.Collections.Generic;
using RalmeLia.Data;

namespace DallaVo.Data
{
	/// <summary>
	/// PowerBuilder union select statement clause parser.
	/// </summary>
	internal class PbSelectUnionStatementParser : IPbSelectClauseParser
	{
		private readonly IPbSelectClauseParser _selectParser;
		private readonly IPbSelectClauseParser _orderParser;
		public PbSelectUnionStatementParser(DataContext context)
		{
			this._selectParser = new PbSelectSelectStatementParser(context);
			this._orderParser = new PbSelectOrderClauseParser(context);
		}

		/// <summary>
		/// Stops on the first token it does not handle and leaves it as Current, which is how
		/// PbSelectStatementParser finds a following ARG.
		/// </summary>
		public PbSelectClause Parse(IEnumerator<SqlToken> tokenizer)
		{
			PbSelectUnionStatement result = new PbSelectUnionStatement();
			while (tokenizer.MoveNext())
			{
				if (tokenizer.Current is PbSelectKeyword keyword)
				{
					switch (keyword.Keyword)
					{
						case PbSelectKeywords.PBSELECT:
							{
								var select = (PbSelectSelectStatement)this._selectParser.Parse(tokenizer);
								result.PbSelect = select;
								break;
							}
						case PbSelectKeywords.UNION:
							// UNION must be followed by at least one more token; otherwise an
							// ArgumentException is thrown.
							if (tokenizer.MoveNext())
							{
								var union = (PbSelectUnionStatement)this.Parse(tokenizer);
								result.Unions.Add(union);
							}
							else
							{
								throw new ArgumentException("union syntax error");
							}
							break;
						case PbSelectKeywords.ORDER:
							{
								var order = (PbSelectOrderClause)this._orderParser.Parse(tokenizer);
								result.Orders.Add(order);
								break;
							}
						default:
							return result;
					}
				}
				else
				{
					return result;
				}
			}
			return result;
		}
	}
}
