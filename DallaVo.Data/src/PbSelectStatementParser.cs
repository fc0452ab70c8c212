/*
 * Turns PowerBuilder select text into a PbSelectStatement. It tokenizes the text and lets the
 * union parser read the select, union and order parts. It then reads any trailing ARG clauses,
 * starting from the token where the union parser stopped.
 */
using RalmeLia.Data;

namespace DallaVo.Data
{
	/// <summary>
	/// PowerBuilder select statement parser.
	/// </summary>
	internal class PbSelectStatementParser : IPbSelectStatementParser
	{
		private readonly IPbSelectClauseParser _unionParser;
		private readonly IPbSelectClauseParser _argParser;

		/// <summary>
		/// Both sub-parsers are given a null context here.
		/// </summary>
		public PbSelectStatementParser()
		{
			this._unionParser = new PbSelectUnionStatementParser(null);
			this._argParser = new PbSelectArgClauseParser(null);
		}

		public PbSelectStatementParser(DataContext context)
		{
			this._unionParser = new PbSelectUnionStatementParser(context);
			this._argParser = new PbSelectArgClauseParser(context);
		}

		public PbSelectStatement Parse(string pbSelectText)
		{
			PbSelectStatement result = new PbSelectStatement();
			using (ISqlTokenizer tokenizer = new PbSelectTokenizer(pbSelectText))
			{
				var unionStatement = (PbSelectUnionStatement)this._unionParser.Parse(tokenizer);
				result.PbSelect = unionStatement.PbSelect;
				result.Unions = unionStatement.Unions;
				result.Orders = unionStatement.Orders;
				// check args
				if (tokenizer.Current != null && tokenizer.Current.Text == "ARG")
				{
					// The arg parser is first called with Current on the ARG token. After each
					// clause the tokenizer advances, and this repeats until the tokens are
					// exhausted.
					do
					{
						var arg = (PbSelectArgClause)this._argParser.Parse(tokenizer);
						result.Args.Add(arg);
					}
					while (tokenizer.MoveNext());
				}
			}
			return result;
		}
	}
}
