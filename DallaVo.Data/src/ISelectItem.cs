using System.Linq;

namespace DallaVo.Data
{
	/// <summary>
	/// Offset and EndOffset index the original query, and Text is the span between them. Because
	/// Offset includes prefixes such as DISTINCT, Text can start with one. Name holds the column,
	/// expression or wildcard without the alias, while Alias, TableName and SchemaName are
	/// optional.
	/// </summary>
	interface ISelectItem
	{
		/// <summary>
		/// The select item is a wildcard, such as * or *###
		///
		/// This is a convenience property so you can just check the type of the first item.
		/// </summary>
		bool IsWildcard { get; }

		/// <summary>
		/// The select item is an expression.
		/// </summary>
		bool IsExpression { get; }

		/// <summary>
		/// Character offset in the original query. Includes any prefix like DISTINCT.
		/// </summary>
		int Offset { get; }

		/// <summary>
		/// End character offset in the original query.
		/// </summary>
		int EndOffset { get; }

		/// <summary>
		/// Gets the value of the table column, inline expression, or wildcard.
		/// 
		/// For example:
		/// "CounTRY"
		/// "account.amount -- payment.amount"
		/// "COuntries#
		/// </summary>
		string Name { get; }

		/// <summary>
		/// Gets the optional alias.
		/// </summary>
		string Alias { get; }

		/// <summary>
		/// Gets the optional table/source qualifying the column name.
		/// </summary>
		string TableName { get; }

		/// <summary>
		/// Gets the optional schema qualifying the table or column name.
		/// </summary>
		string SchemaName { get; }

		/// <summary>
		/// Gets the the original substring from the query based on the offset and length.
		/// 
		/// For example:
		/// "DISTINCT CounTRY as [Simple Country Name]"
		/// "account.amount + payment.amount as [Total Amount]"
		/// "payment.*"
		/// </summary>
		string Text { get; }
	}
}
