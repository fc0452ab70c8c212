using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Odbc;
using System.Linq;

namespace RalmeLia.Data.Odbc
{
	/// <summary>
	/// Class that contains the default behaviour for null or empty command on Odbc command implementations.
	/// </summary>
	internal abstract class OdbcAdoDbCommandBase : AdoDbCommand
	{

		/// <summary>
		/// Constructor for use with <see cref="string"/> sqlText and IEnumerable of IAdoDbParameter objects.
		/// </summary>
		/// <param name="sqlText">The SQL text to use to create the command.</param>
		/// <param name="parameters">The parameters to add into the <see cref="OdbcAdoDbCommandBase"/>.</param>
		/// <param name="addExceptionToTransaction">A value indicating whether the exception should be added to transaction.</param>
		/// <param name="commandType">The type of command to use</param>
		public OdbcAdoDbCommandBase(string sqlText, IEnumerable<IAdoDbParameter> parameters, bool addExceptionToTransaction, CommandType commandType = CommandType.Text)
			: base(sqlText, parameters, addExceptionToTransaction, commandType)
		{ }

		/// <inheritdoc />
		protected override void CreateArrayParameter(IDbCommand command, ITypeMapper typeMapper,
			IAdoDbParameter parameter, IEnumerable value)
		{
			// The name is passed with a leading backslash, which the base expansion uses as its
			// pattern for the parameter name.
			command.CommandText = base.CreateArrayParameter(command.CommandText, typeMapper, "\\" + parameter.ParameterName, value);
		}

		/// <inheritdoc />
		protected override void PreCreateCommand(DataContext dataContext)
		{
			// Don't do anything if there are no parameters.
			if (Parameters == null || Parameters.Count() == 0) return;
			// Replace any array parameters first
			ReplaceArrayParameters(dataContext);
			// Tokenizing is what lets only whole tokens matching a parameter name be replaced, so
			// a shorter name cannot match inside a longer word.
			var tokenizer = new SqlSyntaxTokenizer(SqlText);
			// create shortcuts to SQL generation helper
			var sqlGenerationHelper = (OdbcSqlGenerationHelperBase)dataContext.AdoDbSqlProvider.SqlGenerationHelper;
			// create a list of the parameters in the order they appear
			IList<IAdoDbParameter> newParameters = new List<IAdoDbParameter>();
			// ODBC binds by position, so parameters are collected in the order they appear; a name
			// used twice is added twice.
			for (int i = 0; i < tokenizer.Tokens.Count; i++)
			{
				// parameter exists in command
				var parameter = Parameters.FirstOrDefault(p => p.ParameterName.Equals(tokenizer.Tokens[i], StringComparison.OrdinalIgnoreCase));
				// it's a named parameter
				if (parameter != null)
				{
					// replace it
					tokenizer.Tokens[i] = sqlGenerationHelper.ParameterPlaceholder.ToString();
					// add to our list of new parameters
					newParameters.Add(parameter);
				}
			}
			// replace command text with the positional placeholders
			SqlText = tokenizer.GetSqlString();
			// use the ordered parameters when named ones were found
			if (newParameters.Count > 0) Parameters = newParameters;
		}

		/// <summary>
		/// Strings and byte arrays are enumerable but are single values, so they are excluded from
		/// list expansion.
		/// </summary>
		private void ReplaceArrayParameters(DataContext dataContext)
		{
			// no parameters, nothing to do
			if (Parameters == null) return;
			// get the type mapper
			var typeMapper = dataContext.AdoDbSqlProvider.TypeMapper;
			// iterate each parameter
			foreach (var parameter in Parameters)
				// replace any enumerable types except with strings and binary data
				if (typeof(IEnumerable).IsAssignableFrom(parameter.ClrType) && parameter.ClrType != typeof(string) && parameter.ClrType != typeof(byte[]))
					SqlText = base.CreateArrayParameter(SqlText, typeMapper, "\\" + parameter.ParameterName, (IEnumerable)parameter.Value);
		}

		/// <inheritdoc />
		protected override int GetSqlDbCode(Exception innerException)
		{
			// Only ODBC failures carry a database code; any other exception reports -1.
			if (innerException is OdbcException exception) return exception.Errors.Count > 0 ? exception.Errors[0].NativeError : exception.ErrorCode;
			return -1;
		}

	}

}
