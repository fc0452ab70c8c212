using System;

namespace RalmeLia.Data.Odbc
{
	/// <summary>
	/// Represents a <see cref="ISqlGenerationHelper"/> class for Odbc database.
	/// </summary>
	[Obsolete("OdbcSqlGenerationHelper class is deprecated, please use OdbcSqlAnywhereSqlGenerationHelper class instead.")]
	public class OdbcSqlGenerationHelper : OdbcSqlAnywhereSqlGenerationHelper, ISqlGenerationHelper
	{
		
		/// <summary>
		/// Constructor.
		/// </summary>
		public OdbcSqlGenerationHelper() : base() { }

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="options"></param>
		public OdbcSqlGenerationHelper(IDataContextOptions options) : base(options) { }

	}

}
