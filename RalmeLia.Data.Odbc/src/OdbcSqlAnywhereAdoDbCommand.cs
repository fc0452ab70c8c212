/*
 * Wraps SQL Anywhere commands sent over ODBC, and builds a no-exec text that passes the statement
 * as a string literal to explanation() rather than sending it as is.
 */
using System.Collections.Generic;
using System.Data;

namespace RalmeLia.Data.Odbc
{
	/// <summary>
	/// SqlAnywhere implementation of <see cref="OdbcAdoDbCommandBase"/>.
	/// </summary>
	internal class OdbcSqlAnywhereAdoDbCommand : OdbcAdoDbCommandBase
	{

		/// <inheritdoc />
		public OdbcSqlAnywhereAdoDbCommand(string sqlText, IEnumerable<IAdoDbParameter> parameters, bool addExceptionToTransaction, CommandType commandType = CommandType.Text)
			: base(sqlText, parameters, addExceptionToTransaction, commandType) { }

		/// <inheritdoc />
		/// <param name="context"></param>
		/// <param name="commandText"></param>
		protected override string BuildNoExecCommandText(DataContext context, string commandText)
		{
			var escapedText = context.AdoDbSqlProvider.SqlGenerationHelper.EscapeLiteral(commandText);
			// Escaping stops quotes inside the statement from ending the literal that
			// explanation() receives.
			return string.Concat("select explanation('", escapedText, "')");
		}

	}
}
