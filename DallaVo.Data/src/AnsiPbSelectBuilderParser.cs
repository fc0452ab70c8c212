using RalmeLia.Data;

namespace DallaVo.Data
{
    /// <summary>
    /// Provides parsing functionality for ANSI Powerbuilder select statements into SQL builders.
    /// </summary>
    internal class AnsiPbSelectBuilderParser : SelectBuilderParser
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AnsiPbSelectBuilderParser"/> class.
        /// </summary>
        /// <param name="builderName">The name of the SQL builder to use for parsing.</param>
        /// <param name="context">The data context for executing queries.</param>
        public AnsiPbSelectBuilderParser(string builderName, DataContext context)
            : base(builderName, context)
        {
        }

        /// <summary>
        /// Parses the SQL text into an SQL builder.
        /// </summary>
        /// <param name="sqlText">The SQL text to parse.</param>
        /// <param name="arguments">Optional arguments for the SQL query.</param>
        /// <returns>The SQL builder containing the parsed SQL query.</returns>
        public override ISqlBuilder Parse(string sqlText, params PbSelectArgument[] arguments)
        {
            // The arguments are stored first because AddParameters reads them after the builder is
            // built.
            _arguments = arguments;
            var statementParser = new PbSelectStatementParser(_context);
            // The statement is parsed into a PbSelect tree before any builder is created.
            var pbSelect = statementParser.Parse(sqlText);
            var sqlBuilder = PbSelectToSqlBuilder(pbSelect);
            // Each argument becomes one parameter, in array order; an empty argument list adds
            // none.
            AddParameters(sqlBuilder);
            return sqlBuilder;
        }

        /// <summary>
        /// Adds parameters to the SQL query builder.
        /// </summary>
        /// <param name="sqlBuilder">The SQL query builder.</param>
        private void AddParameters(ISqlQueryBuilder sqlBuilder)
        {
            foreach (var argument in _arguments)
            {
                // Only the type and name are declared here; no value is bound.
                var parameter = SqlBuilder.Parameter(argument.ArgumentType, argument.Name);
                sqlBuilder.AddParameters(parameter);
            }
        }
    }
}
