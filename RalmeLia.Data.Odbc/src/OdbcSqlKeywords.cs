using System;

namespace RalmeLia.Data.Odbc
{

	/// <summary>
	/// Represent a collection of Odbc Sql Keyword.
	/// </summary>
	[Obsolete("OdbcSqlKeywords class is deprecated, please use OdbcSqlKeywords class instead.")]
	public class OdbcSqlKeywords : OdbcSqlAnywhereSqlKeywords
	{

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="name"></param>
		protected OdbcSqlKeywords(string name) : base(name) { }

	}
}
