using System.Text.RegularExpressions;

namespace RalmeLia.Data
{
    /// <summary>
    /// Turns a raw SQL statement into a syntax tree by swapping placeholders for generated
    /// parameter names and then parsing the text in its own dialect.
    /// </summary>
    internal abstract class RawBuilderParser : SqlBuilderParser
    {
        public RawBuilderParser(
            ISqlStatementFactory factory,
            ISqlGenerationHelper helper,
            ITypeMapper typeMapper)
            : base(factory, helper, typeMapper)
        {
            _factory = factory;
        }

        public override SqlStatement Parse(SqlBuildStatement statement)
        {
            var rawStatement = (RawBuildStatement)statement;

            var parser = _factory.GetSqlParser(rawStatement.SyntaxType);
            // The placeholders are replaced in a copy of the text, so the statement keeps them
            // for the next parse.
            var sqlRaw = rawStatement.SqlRaw;
            foreach (var parameter in rawStatement.Parameters) {
                ((SqlBuilderParameter)parameter).ParameterName = _helper.GenerateParameterName(parameter.Name);
                // PlaceholdName is matched literally and case-insensitively.
                sqlRaw = Regex.Replace(sqlRaw, Regex.Escape(parameter.PlaceholdName), parameter.ParameterName, RegexOptions.IgnoreCase);
            }
            return parser.Parse(sqlRaw);
        }
    }
}
