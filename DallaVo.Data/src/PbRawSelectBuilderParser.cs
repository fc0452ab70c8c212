using RalmeLia.Data;

namespace DallaVo.Data
{
    /// <summary>
    /// Provides parsing functionality for PowerBuilder "Raw" query result set 
    /// statements (type2) into SQL builders.
    /// </summary>
    internal class PbRawSelectBuilderParser : SelectBuilderParser
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PbRawSelectBuilderParser"/> class.
        /// </summary>
        /// <param name="builderName">The name of the SQL builder to use for parsing.</param>
        /// <param name="context">The data context for executing queries.</param>
        public PbRawSelectBuilderParser(string builderName, DataContext context)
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
            _arguments = arguments;
            // The raw builder comes from the factory under this parser's builder name.
            ISqlRawBuilder rawBuilder = PbSqlBuilderFactory.Current.Create<ISqlRawBuilder>(_builderName);
            // Unlike the other parsers, this path declares no parameters from the arguments and
            // never uses the statement parser.
            var queryText = ParseRawString(sqlText, rawBuilder);
            // The processed text becomes the builder's whole query.
            rawBuilder.Raw(queryText);
            return rawBuilder;
        }
    }
}
