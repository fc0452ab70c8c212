using System;

namespace RalmeLia.Data.Odbc
{

	/// <summary>
	/// Odbc Sql Characters.
	/// </summary>
	[Obsolete("OdbcSqlCharacters class is deprecated, please use OdbcSqlAnywhereSqlCharacters class instead.")]
	public class OdbcSqlCharacters : OdbcSqlAnywhereSqlCharacters
	{

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="name"></param>
		protected OdbcSqlCharacters(string name) : base(name)
		{
		}
	}
}
