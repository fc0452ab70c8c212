using System;
using System.Collections.Generic;
using RalmeLia.Data;

namespace DallaVo.Data
{
	/// <summary>
	///  A select statement clause.
	/// </summary>
	internal class PbSelectSelectStatement : PbSelectClause
	{
		public PbSelectSelectStatement()
		{
			// Every list starts empty and is never null after construction, although the setters
			// allow them to be replaced.
			this.Tables = new List<PbSelectTableClause>();
			this.Joins = new List<PbSelectJoinClause>();
			this.Columns = new List<PbSelectColumnClause>();
			this.Wheres = new List<PbSelectWhereClause>();
			this.Orders = new List<PbSelectOrderClause>();
			this.Havings = new List<PbSelectHavingClause>();
			this.Groups = new List<PbSelectGroupClause>();
		}

		/// <summary>
		/// Gets or sets pb-version for pbselect statement.
		/// </summary>
		public PbSelectVersionClause Version { get; set; }

		/// <summary>
		/// Gets or sets disctinct logic for pbselect statement.
		/// </summary>
		public PbSelectDistinctClause Distinct { get; set; }

		/// <summary>
		/// Gets or sets tables sets of pbselect statement.
		/// </summary>
		public IList<PbSelectTableClause> Tables { get; set; }

		/// <summary>
		/// Gets or sets joins sets of pbselect statement.
		/// </summary>
		public IList<PbSelectJoinClause> Joins { get; set; }

		/// <summary>
		/// Gets or sets columns sets of pbselect statement.
		/// </summary>
		public IList<PbSelectColumnClause> Columns { get; set; }

		/// <summary>
		/// Gets or sets wheres sets of pbselect statement.
		/// </summary>
		public IList<PbSelectWhereClause> Wheres { get; set; }

		/// <summary>
		/// Gets or sets orders sets of pbselect statement.
		/// </summary>
		public IList<PbSelectOrderClause> Orders { get; set; }

		/// <summary>
		/// Gets or sets havings sets of pbselect statement.
		/// </summary>
		public IList<PbSelectHavingClause> Havings { get; set; }

		/// <summary>
		/// Gets or sets groups sets of pbselect statement.
		/// </summary>
		public IList<PbSelectGroupClause> Groups { get; set; }
	}

	/// <summary>
	/// PowerBuilder select statement.
	/// </summary>
	internal class PbSelectStatement : PbSelectUnionStatement
	{
		public PbSelectStatement()
		{
			// Args has no setter, so arguments can only be added to the list created here.
			this.Args = new List<PbSelectArgClause>();
		}

		/// <summary>
		/// Gets arg list of pbselect statement.
		/// </summary>
		public IList<PbSelectArgClause> Args { get; }
	}

	/// <summary>
	/// PowerBuilder union's select statement.
	/// </summary>
	internal class PbSelectUnionStatement : PbSelectClause
	{
		public PbSelectUnionStatement()
		{
			this.Orders = new List<PbSelectOrderClause>();
			this.Unions = new List<PbSelectUnionStatement>();
		}

		/// <summary>
		/// Gets or sets select statement of union pbselect statement.
		/// </summary>
		public PbSelectSelectStatement PbSelect { get; set; }

		/// <summary>
		/// Gets or sets unions of pbselect statement.
		/// </summary>
		public IList<PbSelectUnionStatement> Unions { get; set; }

		/// <summary>
		/// Gets or sets orders of union pbselect statement.
		/// </summary>
		public IList<PbSelectOrderClause> Orders { get; set; }
	}

	/// <summary>
	/// PowerBuilderKeyword.
	/// </summary>
	internal class PbSelectKeyword : SqlKeywordToken
	{
		public PbSelectKeyword(string text)
			: base(text)
		{
			// Keyword text is matched to the enum ignoring case; unmatched text becomes UNKNOW,
			// which the clause parsers skip.
			if (Enum.TryParse(text, true, out PbSelectKeywords keyword))
				this.Keyword = keyword;
			else
				this.Keyword = PbSelectKeywords.UNKNOW;
		}

		public PbSelectKeyword(string text, PbSelectKeywords keyword)
			: base(text)
		{
			this.Keyword = keyword;
		}

		public PbSelectKeywords Keyword { get; }
	}
}
